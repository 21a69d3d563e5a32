using Teigha.Geometry;

namespace Singletons
{
    internal static class CircularArcStartAngleReader
    {
        internal static double GetStartAngle(CircularArc3d arc) => arc.StartAngle;
    }
}
