using Teigha.Geometry;

namespace Singletons
{
    internal static class CircularArcIntersector
    {
        internal static Point3d[] IntersectWith(CircularArc3d a, CircularArc3d b) => a.IntersectWith(b);
    }
}
