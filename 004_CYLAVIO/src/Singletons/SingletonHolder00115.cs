using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class SingletonHolder00115
    {
        internal static double GetArea(Triangle2 triangle) => triangle.Area2D;
    }
}
