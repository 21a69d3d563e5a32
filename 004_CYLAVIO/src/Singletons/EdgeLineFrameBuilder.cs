using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    internal static class EdgeLineFrameBuilder
    {
        // A closed outline running along the left edge and back along the right edge.
        internal static Polyline CreateFrame(Line left, Line right)
        {
            var frame = new Polyline();
            frame.AddVertexAt(0, new Point2d(left.StartPoint.X, left.StartPoint.Y), 0, 0, 0);
            frame.AddVertexAt(1, new Point2d(left.EndPoint.X, left.EndPoint.Y), 0, 0, 0);
            frame.AddVertexAt(2, new Point2d(right.EndPoint.X, right.EndPoint.Y), 0, 0, 0);
            frame.AddVertexAt(3, new Point2d(right.StartPoint.X, right.StartPoint.Y), 0, 0, 0);
            frame.Closed = true;
            return frame;
        }
    }
}
