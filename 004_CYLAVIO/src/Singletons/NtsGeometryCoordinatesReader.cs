using NetTopologySuite.Geometries;

namespace Singletons
{
    internal static class NtsGeometryCoordinatesReader
    {
        internal static Coordinate[] GetCoordinates(Geometry geometry) => geometry.Coordinates;
    }
}
