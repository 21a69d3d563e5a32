using Teigha.Geometry;

namespace Singletons
{
    internal static class LineSegment2dIntersector
    {
        internal static Point2d[] IntersectWith(LineSegment2d first, LineSegment2d second) => first.IntersectWith(second);
    }
}
