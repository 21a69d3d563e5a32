using System;
using System.Collections.Generic;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using CYLAVIO.Models.Cadaster;

namespace Singletons
{
    internal partial class PolylineCutter
    {
        /// <summary>
        /// The cut line parallel to cutLine that cuts area off the lot on firstPoint's side: the
        /// line is shifted along its normal until the part of the lot on that side is within
        /// tolerance of area (bisection on the shift). The returned line keeps cutLine's length.
        /// </summary>
        public static CutLine CalculateCuttinPolyline(SP_Polyline lot, CutLine cutLine, double area, Point3d firstPoint, double tolerance)
        {
            List<Point2d> ring;
            using (Polyline pl = lot.getPolyline(true))
                ring = Ring(pl);
            Vector2d dir = new Vector2d(cutLine.EndPoint.X - cutLine.StartPoint.X, cutLine.EndPoint.Y - cutLine.StartPoint.Y).GetNormal();
            Vector2d normal = new Vector2d(-dir.Y, dir.X);
            Point2d origin = new Point2d(cutLine.StartPoint.X, cutLine.StartPoint.Y);
            double side = normal.DotProduct(new Point2d(firstPoint.X, firstPoint.Y) - origin) < 0 ? -1 : 1;
            double shift = FindShift(ring, origin, normal, side, area, tolerance);
            Vector3d move = new Vector3d(normal.X * shift, normal.Y * shift, 0);
            return new CutLine(cutLine.StartPoint + move, cutLine.EndPoint + move);
        }

        /// <summary>
        /// Cuts area off the polyline with a line parallel to startEdge, the piece lying between
        /// startEdge and the line (on the side away from blockCenter); gives the piece and the
        /// remainder, each passed through ApplyCoordinateMode, or fewer when nothing is left.
        /// </summary>
        private static List<Polyline> SplitPolylineByLine(Polyline polyline, Line startEdge, double area, Point3d blockCenter, int coordinateMode)
        {
            List<Point2d> ring = Ring(polyline);
            Vector2d dir = new Vector2d(startEdge.EndPoint.X - startEdge.StartPoint.X, startEdge.EndPoint.Y - startEdge.StartPoint.Y).GetNormal();
            Vector2d normal = new Vector2d(-dir.Y, dir.X);
            Point2d origin = new Point2d(startEdge.StartPoint.X, startEdge.StartPoint.Y);
            // The piece is on the edge's side, i.e. opposite to the block centre.
            double side = normal.DotProduct(new Point2d(blockCenter.X, blockCenter.Y) - origin) < 0 ? 1 : -1;
            double shift = FindShift(ring, origin, normal, side, area, area * 1e-9);
            List<Polyline> result = new List<Polyline>();
            foreach (List<Point2d> part in new[] { Clip(ring, origin, normal, shift, side), Clip(ring, origin, normal, shift, -side) })
            {
                if (part.Count < 3 || RingArea(part) <= 0) continue;
                Polyline piece = new Polyline();
                foreach (Point2d p in part) piece.AddVertexAt(piece.NumberOfVertices, p, 0, 0, 0);
                piece.Closed = true;
                ApplyCoordinateMode(piece, coordinateMode);
                result.Add(piece);
            }
            return result;
        }

        /// <summary>The same cut as SplitPolylineByLine, parallel to the chord of the reference polyline.</summary>
        private static List<Polyline> SplitPolylineByPolyline(Polyline polyline, Polyline referenceLine, double area, Point3d blockCenter, int coordinateMode)
        {
            using (Line chord = new Line(referenceLine.StartPoint, referenceLine.EndPoint))
                return SplitPolylineByLine(polyline, chord, area, blockCenter, coordinateMode);
        }

        /// <summary>
        /// Mode 1 (CAD coordinate system) takes the polyline from the current UCS to world
        /// coordinates; mode 0 (the mathematical system the cuts are computed in) leaves it.
        /// </summary>
        private static void ApplyCoordinateMode(Polyline polyline, int coordinateMode)
        {
            if (coordinateMode == 1)
                polyline.TransformBy(LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Editor.CurrentUserCoordinateSystem);
        }

        /// <summary>The polyline's outline as points; arc segments are followed by sixteen points each.</summary>
        private static List<Point2d> Ring(Polyline pl)
        {
            List<Point2d> ring = new List<Point2d>();
            for (int i = 0; i < pl.NumberOfVertices; i += 1)
            {
                int steps = pl.GetBulgeAt(i) == 0 || (!pl.Closed && i == pl.NumberOfVertices - 1) ? 1 : 16;
                for (int k = 0; k < steps; k += 1)
                {
                    Point3d p = pl.GetPointAtParameter(i + (double)k / steps);
                    ring.Add(new Point2d(p.X, p.Y));
                }
            }
            return ring;
        }

        /// <summary>
        /// The shift of the line (origin, normal) whose side keeps area of the ring, by bisection
        /// over the ring's extent along the normal.
        /// </summary>
        private static double FindShift(List<Point2d> ring, Point2d origin, Vector2d normal, double side, double area, double tolerance)
        {
            double low = double.MaxValue, high = double.MinValue;
            foreach (Point2d p in ring)
            {
                double d = normal.DotProduct(p - origin);
                low = Math.Min(low, d);
                high = Math.Max(high, d);
            }
            double shift = (low + high) / 2;
            for (int i = 0; i < 100; i += 1)
            {
                shift = (low + high) / 2;
                double cut = RingArea(Clip(ring, origin, normal, shift, side));
                if (Math.Abs(cut - area) <= tolerance) break;
                // Moving the line away from the kept side grows the kept part.
                if ((cut < area) == (side < 0)) low = shift; else high = shift;
            }
            return shift;
        }

        /// <summary>The part of the ring where side * (normal . (p - origin) - shift) is at least 0.</summary>
        private static List<Point2d> Clip(List<Point2d> ring, Point2d origin, Vector2d normal, double shift, double side)
        {
            List<Point2d> kept = new List<Point2d>();
            for (int i = 0; i < ring.Count; i += 1)
            {
                Point2d a = ring[i], b = ring[(i + 1) % ring.Count];
                double da = side * (normal.DotProduct(a - origin) - shift);
                double db = side * (normal.DotProduct(b - origin) - shift);
                if (da >= 0) kept.Add(a);
                if ((da >= 0) != (db >= 0))
                    kept.Add(a + (b - a) * (da / (da - db)));
            }
            return kept;
        }

        private static double RingArea(List<Point2d> ring)
        {
            double sum = 0;
            for (int i = 0; i < ring.Count; i += 1)
            {
                Point2d a = ring[i], b = ring[(i + 1) % ring.Count];
                sum += a.X * b.Y - b.X * a.Y;
            }
            return Math.Abs(sum) / 2;
        }
    }
}

namespace Singletons
{
    internal static class SpPolylineCuts
    {
        /// <summary>
        /// The two parts of the lot (straight edges between its vertices) on either side of the cut
        /// line (taken endless), each running
        /// round the lot from one crossing to the other and ending there: its EndPoint is the
        /// crossing it ends at. Empty when the line does not cross the lot exactly twice.
        /// </summary>
        public static List<SP_Polyline> CutPolyline(this SP_Polyline lot, CutLine cut)
        {
            var result = new List<SP_Polyline>();
            var ring = new List<Point3d>();
            foreach (Point3d p in lot.vertices) ring.Add(new Point3d(p.X, p.Y, 0));
            if (ring.Count > 1 && ring[0].IsEqualTo(ring[ring.Count - 1])) ring.RemoveAt(ring.Count - 1);
            Vector3d dir = cut.EndPoint - cut.StartPoint;
            var normal = new Vector3d(-dir.Y, dir.X, 0);
            var crossings = new List<Tuple<int, Point3d>>();
            for (int i = 0; i < ring.Count; i += 1)
            {
                Point3d a = ring[i], b = ring[(i + 1) % ring.Count];
                double da = normal.DotProduct(a - cut.StartPoint), db = normal.DotProduct(b - cut.StartPoint);
                if ((da >= 0) != (db >= 0))
                    crossings.Add(Tuple.Create(i, a + (b - a) * (da / (da - db))));
            }
            if (crossings.Count != 2) return result;
            int i1 = crossings[0].Item1, i2 = crossings[1].Item1;
            Point3d p1 = crossings[0].Item2, p2 = crossings[1].Item2;
            var first = new List<Point3d> { p1 };
            for (int i = i1 + 1; i <= i2; i += 1) first.Add(ring[i]);
            first.Add(p2);
            var second = new List<Point3d> { p2 };
            for (int i = i2 + 1; i < ring.Count; i += 1) second.Add(ring[i]);
            for (int i = 0; i <= i1; i += 1) second.Add(ring[i]);
            second.Add(p1);
            foreach (List<Point3d> part in new[] { first, second })
                result.Add(new SP_Polyline(part) { StartPoint = part[0], EndPoint = part[part.Count - 1], IsClosed = true });
            return result;
        }
    }
}
