using CYLAVIO.Models;
using CYLAVIO.Models.Geodetic;
using CYLAVIO.Models.KML;

namespace Singletons
{
    internal static class SingletonHolder275
    {
        internal static double GetElevation(projXY point) => point.Z;
    }
}
