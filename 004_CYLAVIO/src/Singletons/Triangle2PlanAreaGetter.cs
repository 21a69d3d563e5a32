using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class Triangle2PlanAreaGetter
    {
        internal static double GetArea(Triangle2 triangle) => triangle.Area2D;
    }
}
