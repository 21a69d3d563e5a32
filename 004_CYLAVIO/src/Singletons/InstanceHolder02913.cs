using Teigha.Geometry;

namespace Singletons
{
    internal static class InstanceHolder02913
    {
        internal static double GetRadius(CircularArc3d arc) => arc.Radius;
    }
}
