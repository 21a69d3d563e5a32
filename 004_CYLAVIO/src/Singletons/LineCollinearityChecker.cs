using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    internal static class LineCollinearityChecker
    {
        // Whether the two lines lie on one straight line (in plan).
        internal static void Evaluate(Line first, Line second, out bool sameLine) =>
            sameLine = new LineSegment2d(new Point2d(first.StartPoint.X, first.StartPoint.Y), new Point2d(first.EndPoint.X, first.EndPoint.Y))
                .IsColinearTo(new LineSegment2d(new Point2d(second.StartPoint.X, second.StartPoint.Y), new Point2d(second.EndPoint.X, second.EndPoint.Y)));
    }
}
