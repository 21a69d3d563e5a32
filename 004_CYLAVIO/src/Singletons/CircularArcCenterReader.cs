using Teigha.Geometry;

namespace Singletons
{
    internal static class CircularArcCenterReader
    {
        internal static Point3d GetCenter(CircularArc3d arc) => arc.Center;
    }
}
