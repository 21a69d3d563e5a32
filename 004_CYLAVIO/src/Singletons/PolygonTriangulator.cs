using TriangleNet.Geometry;

namespace Singletons
{
    internal static class PolygonTriangulator
    {
        internal static TriangleNet.Meshing.IMesh Triangulate(TriangleNet.Geometry.Polygon polygon) => polygon.Triangulate();
    }
}
