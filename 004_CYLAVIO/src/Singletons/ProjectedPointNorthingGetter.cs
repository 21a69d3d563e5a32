using CYLAVIO.Models;
using CYLAVIO.Models.Geodetic;

namespace Singletons
{
    internal static class ProjectedPointNorthingGetter
    {
        internal static double GetNorthing(projXY point) => point.Y;
        internal static double GetY(projXY point) => point.Y;
        internal static double Invoke(projXY point) => point.Y;
    }
}
