using NetTopologySuite.Geometries;

namespace Singletons
{
    internal static class InstanceHolder12418
    {
        internal static LineString CreateLineString(Coordinate[] coordinates) => new LineString(coordinates);
    }
}
