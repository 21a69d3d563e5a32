using Teigha.Geometry;

namespace Singletons
{
    internal static class LineSegment2dFactory
    {
        internal static LineSegment2d Create(Point2d start, Point2d end) => new LineSegment2d(start, end);
    }
}
