namespace Singletons
{
    internal static class SingletonHolder08017
    {
        internal static bool Intersects(NetTopologySuite.Geometries.Geometry geometry, NetTopologySuite.Geometries.Geometry other) => geometry.Intersects(other);
    }
}
