using Teigha.Geometry;

namespace Singletons
{
    internal static class CircularArcRadiusReader
    {
        internal static double GetRadius(CircularArc3d arc) => arc.Radius;
    }
}
