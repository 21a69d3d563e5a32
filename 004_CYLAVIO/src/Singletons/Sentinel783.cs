using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class Sentinel783
    {
        internal static void SetRadius(Circle circle, double radius) => circle.Radius = radius;
    }
}
