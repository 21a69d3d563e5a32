using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class CircleRadiusSetter
    {
        internal static void SetRadius(Circle circle, double radius) => circle.Radius = radius;
    }
}
