using Teigha.Geometry;
using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class Triangle2FirstVertexReader
    {
        internal static Point3d GetFirstVertex(Triangle2 triangle) => triangle.p1;
    }
}
