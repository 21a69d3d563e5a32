using CYLAVIO.Models.Topography;
using Teigha.Geometry;

namespace Singletons
{
    internal static class TriangleThirdVertexReader
    {
        internal static Point3d GetThirdVertex(Triangle2 triangle) => triangle.p3;
    }
}
