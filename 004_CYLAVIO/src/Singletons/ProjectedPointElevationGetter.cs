using CYLAVIO.Models;
using CYLAVIO.Models.Geodetic;
using CYLAVIO.Models.KML;

namespace Singletons
{
    internal static class ProjectedPointElevationGetter
    {
        internal static double GetElevation(projXY point) => point.Z;
    }
}
