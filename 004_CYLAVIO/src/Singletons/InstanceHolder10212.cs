using NetTopologySuite.Geometries;

namespace Singletons
{
    internal static class InstanceHolder10212
    {
        internal static Coordinate[] GetCoordinates(Geometry geometry) => geometry.Coordinates;
    }
}
