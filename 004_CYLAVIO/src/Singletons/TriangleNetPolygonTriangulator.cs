using TriangleNet.Geometry;
using TriangleNet.Meshing;

namespace Singletons
{
    internal static class TriangleNetPolygonTriangulator
    {
        internal static IMesh Triangulate(Polygon polygon, ConstraintOptions options) => polygon.Triangulate(options);
    }
}
