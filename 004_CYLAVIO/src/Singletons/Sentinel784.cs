using Teigha.Geometry;

namespace Singletons
{
    internal static class Sentinel784
    {
        internal static Point3d GetCenter(CircularArc3d arc) => arc.Center;
    }
}
