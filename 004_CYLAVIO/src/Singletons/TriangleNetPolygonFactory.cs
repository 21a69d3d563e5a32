namespace Singletons
{
    internal static class TriangleNetPolygonFactory
    {
        internal static TriangleNet.Geometry.Polygon CreatePolygon() => new TriangleNet.Geometry.Polygon();
    }
}
