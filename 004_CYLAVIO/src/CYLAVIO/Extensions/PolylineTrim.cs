using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace CYLAVIO.Extensions
{
    public static partial class PolylineExtension
    {
        /// <summary>
        /// The piece of a closed outline cut off by a cut polyline whose two ends lie on the
        /// outline's segments from and to: from the cut end on segment from, along the outline's
        /// vertices to segment to, to the other cut end and back along the cut. Swapping from and
        /// to gives the other piece.
        /// </summary>
        private static Polyline TrimPolylineBetween(Polyline outline, int from, int to, Polyline cut)
        {
            int n = outline.NumberOfVertices;
            Point3d a = cut.StartPoint, b = cut.EndPoint;
            using (Line segFrom = new Line(outline.GetPoint3dAt(from), outline.GetPoint3dAt((from + 1) % n)))
            {
                if (segFrom.GetClosestPointTo(b, false).DistanceTo(b) < segFrom.GetClosestPointTo(a, false).DistanceTo(a))
                {
                    Point3d t = a; a = b; b = t;
                }
            }
            bool cutForward = a.IsEqualTo(cut.EndPoint) == false;
            Polyline piece = new Polyline();
            piece.AddVertexAt(0, new Point2d(a.X, a.Y), 0, 0, 0);
            int count = ((to - from) % n + n) % n;
            for (int s = 0, k = (from + 1) % n; s < count; s++, k = (k + 1) % n)
                piece.AddVertexAt(piece.NumberOfVertices, outline.GetPoint2dAt(k), s == count - 1 ? 0 : outline.GetBulgeAt(k), 0, 0);
            piece.AddVertexAt(piece.NumberOfVertices, new Point2d(b.X, b.Y), 0, 0, 0);
            // The cut's inner vertices, walked from b back to a.
            int m = cut.NumberOfVertices;
            for (int k = 1; k < m - 1; k++)
            {
                int c = cutForward ? m - 1 - k : k;
                piece.AddVertexAt(piece.NumberOfVertices, cut.GetPoint2dAt(c), 0, 0, 0);
            }
            piece.Closed = true;
            return piece;
        }
    }
}
