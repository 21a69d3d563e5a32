using CYLAVIO.Models;
using CYLAVIO.Models.Geodetic;
using CYLAVIO.Models.KML;

namespace Singletons
{
    internal static class ProjectedPointEastingGetter
    {
        internal static double GetEasting(projXY point) => point.X;
        internal static double GetX(projXY point) => point.X;
        internal static double Invoke(projXY point) => point.X;
    }
}
