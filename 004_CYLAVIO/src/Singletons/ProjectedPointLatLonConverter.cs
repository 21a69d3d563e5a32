using CYLAVIO.Models.Geodetic;
using CYLAVIO.Models;

namespace Singletons
{
    internal static class ProjectedPointLatLonConverter
    {
        internal static LatLon ToLatLon(projXY point, Projection projection, UnitLANNODEX unit) => point.projectPoint(projection, unit);
    }
}
