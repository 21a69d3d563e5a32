using Teigha.Geometry;

namespace Singletons
{
    internal static class InstanceHolder1147
    {
        internal static double GetStartAngle(CircularArc3d arc) => arc.StartAngle;
    }
}
