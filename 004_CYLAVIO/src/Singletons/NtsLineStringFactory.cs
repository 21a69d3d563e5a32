using NetTopologySuite.Geometries;

namespace Singletons
{
    internal static class NtsLineStringFactory
    {
        internal static LineString CreateLineString(Coordinate[] coordinates) => new LineString(coordinates);
    }
}
