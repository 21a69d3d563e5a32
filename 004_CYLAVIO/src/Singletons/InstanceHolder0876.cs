using Teigha.Geometry;

namespace Singletons
{
    internal static class InstanceHolder0876
    {
        internal static Point2d[] IntersectWith(LineSegment2d first, LineSegment2d second) => first.IntersectWith(second);
    }
}
