using Teigha.Geometry;

namespace Singletons
{
    internal static class InstanceHolder0112
    {
        internal static LineSegment2d Create(Point2d start, Point2d end) => new LineSegment2d(start, end);
    }
}
