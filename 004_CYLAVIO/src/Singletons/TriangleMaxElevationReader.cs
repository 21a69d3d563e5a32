using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class TriangleMaxElevationReader
    {
        internal static double Get(Triangle2 triangle) => triangle.maxZ;
    }
}
