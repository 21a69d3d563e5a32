namespace Singletons
{
    internal static class NtsIntersectionChecker
    {
        internal static bool Intersects(NetTopologySuite.Geometries.Geometry geometry, NetTopologySuite.Geometries.Geometry other) => geometry.Intersects(other);
    }
}
