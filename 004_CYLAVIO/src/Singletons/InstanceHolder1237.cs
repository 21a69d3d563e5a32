using TriangleNet.Geometry;
using TriangleNet.Meshing;

namespace Singletons
{
    internal static class InstanceHolder1237
    {
        internal static IMesh Triangulate(Polygon polygon, ConstraintOptions options) => polygon.Triangulate(options);
    }
}
