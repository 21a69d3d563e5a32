namespace Singletons
{
    internal static class SingletonHolder05314
    {
        internal static TriangleNet.Geometry.Polygon CreatePolygon() => new TriangleNet.Geometry.Polygon();
    }
}
