using CYLAVIO.Models.Topography;
using Teigha.Geometry;

namespace Singletons
{
    internal static class TriangleSecondVertexGetter
    {
        internal static Point3d GetSecondVertex(Triangle2 triangle) => triangle.p2;
    }
}
