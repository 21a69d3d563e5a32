using CYLAVIO.Models.Geodetic;

namespace Singletons
{
    internal static class CoordinateConverter
    {
        internal static CartesianPoint ToCartesian(LatLon position, Ellipsoid ellipsoid) => TransverseMercatorConverter.ToCartesian(position, ellipsoid);
        internal static LatLon ToLatLon(CartesianPoint point, Ellipsoid ellipsoid) => TransverseMercatorConverter.ToGeodetic(point, ellipsoid);
    }
}
