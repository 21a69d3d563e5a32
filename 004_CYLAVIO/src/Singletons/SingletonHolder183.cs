using Teigha.Geometry;

namespace Singletons
{
    internal static class SingletonHolder183
    {
        internal static double GetEndAngle(CircularArc3d arc) => arc.EndAngle;
    }
}
