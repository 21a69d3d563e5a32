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
            List<Point2d> ring = new List<Point2d>();
            using (Polyline pl = lot.getPolyline(true))
            {
                // Arc segments are followed by sixteen points each, so bulged lots are measured
                // close to their true area.
                for (int i = 0; i < pl.NumberOfVertices; i += 1)
                {
                    int steps = pl.GetBulgeAt(i) == 0 ? 1 : 16;
                    for (int k = 0; k < steps; k += 1)
                    {
                        Point3d p = pl.GetPointAtParameter(i + (double)k / steps);
                        ring.Add(new Point2d(p.X, p.Y));
                    }
                }
            }
            Vector2d dir = new Vector2d(cutLine.EndPoint.X - cutLine.StartPoint.X, cutLine.EndPoint.Y - cutLine.StartPoint.Y).GetNormal();
            Vector2d normal = new Vector2d(-dir.Y, dir.X);
            Point2d origin = new Point2d(cutLine.StartPoint.X, cutLine.StartPoint.Y);
            double side = normal.DotProduct(new Point2d(firstPoint.X, firstPoint.Y) - origin) < 0 ? -1 : 1;
            // Shifts run over the lot's extent measured along the normal.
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
                double cut = AreaOnSide(ring, origin, normal, shift, side);
                if (Math.Abs(cut - area) <= tolerance) break;
                // Moving the line away from firstPoint's side grows the part on that side.
                if ((cut < area) == (side < 0)) low = shift; else high = shift;
            }
            Vector3d move = new Vector3d(normal.X * shift, normal.Y * shift, 0);
            return new CutLine(cutLine.StartPoint + move, cutLine.EndPoint + move);
        }

        /// <summary>The area of the part of the ring whose side * (normal . (p - origin) - shift) is at least 0.</summary>
        private static double AreaOnSide(List<Point2d> ring, Point2d origin, Vector2d normal, double shift, double side)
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
            double sum = 0;
            for (int i = 0; i < kept.Count; i += 1)
            {
                Point2d a = kept[i], b = kept[(i + 1) % kept.Count];
                sum += a.X * b.Y - b.X * a.Y;
            }
            return Math.Abs(sum) / 2;
        }
    }
}
