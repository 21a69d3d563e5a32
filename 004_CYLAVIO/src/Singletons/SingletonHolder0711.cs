using CYLAVIO.Models;
using CYLAVIO.Models.Geodetic;

namespace Singletons
{
    internal static class SingletonHolder0711
    {
        internal static double GetNorthing(projXY point) => point.Y;
        internal static double GetY(projXY point) => point.Y;
        internal static double Invoke(projXY point) => point.Y;
    }
}
