using Teigha.DatabaseServices;
using Teigha.Geometry;
using CYLAVIO.Models.Cadaster;

namespace Singletons
{
    internal static class CutLineIntersectionFinder
    {
        // The points where the cut line, extended, crosses the polyline.
        internal static Point3dCollection GetIntersections(Polyline polyline, CutLine cutLine)
        {
            var points = new Point3dCollection();
            using (Line line = cutLine.toLine())
                polyline.IntersectWith(line, Intersect.ExtendArgument, points, System.IntPtr.Zero, System.IntPtr.Zero);
            return points;
        }
    }
}
