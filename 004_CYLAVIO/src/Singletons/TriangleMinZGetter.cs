using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class TriangleMinZGetter
    {
        internal static double Get(Triangle2 triangle) => triangle.minZ;
    }
}
