using Teigha.Geometry;

namespace Singletons
{
    internal static class ArcEndAngleGetter
    {
        internal static double GetEndAngle(CircularArc3d arc) => arc.EndAngle;
    }
}
