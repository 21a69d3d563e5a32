using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class SingletonHolder118
    {
        internal static double Get(Triangle2 triangle) => triangle.minZ;
    }
}
