// Stand-in for the CAD host's API (Teigha.DatabaseServices): the plain geometry behind the
// curves' measures: straight and circular pieces, their points, lengths, closest points,
// offsets and intersections.
using System;
using System.Collections.Generic;
using Teigha.Geometry;

namespace Teigha.DatabaseServices
{
    /// <summary>A straight piece from A to B, or a circular one: centre C, radius R, in the plane
    /// through C with unit normal N and axes U, V, from angle A0 turning Sweep radians about N
    /// (negative: clockwise). f runs from 0 at the start to 1 at the end.</summary>
    internal sealed class Seg
    {
        public readonly bool IsArc;
        public readonly Point3d A, B, C;
        public readonly Vector3d U, V, N;
        public readonly double R, A0, Sweep;
        public bool ExtStart, ExtEnd;

        private Seg(Point3d a, Point3d b) { A = a; B = b; }

        private Seg(Point3d c, Vector3d n, double r, double a0, double sweep)
        {
            IsArc = true;
            C = c; N = n.GetNormal(); R = r; A0 = a0; Sweep = sweep;
            U = AxisX(N); V = N.CrossProduct(U);
            A = OnCircle(a0); B = OnCircle(a0 + sweep);
        }

        public static Seg Line(Point3d a, Point3d b) => new Seg(a, b);
        public static Seg Arc(Point3d c, Vector3d n, double r, double a0, double sweep) => new Seg(c, n, r, a0, sweep);

        /// <summary>The piece of a polyline from a to b: bulge is the tangent of a quarter of the
        /// arc's angle, positive turning counter-clockwise about n; 0 gives a line.</summary>
        public static Seg Bulge(Point3d a, Point3d b, double bulge, Vector3d n)
        {
            double c = a.DistanceTo(b);
            if (bulge == 0 || c == 0) return Line(a, b);
            double sweep = 4 * Math.Atan(bulge);
            var m = a + (b - a) * 0.5;
            var left = n.GetNormal().CrossProduct((b - a) * (1 / c));
            var centre = m + left * (c / (2 * Math.Tan(sweep / 2)));
            var s = Arc(centre, n, c / (2 * Math.Abs(Math.Sin(sweep / 2))), 0, sweep);
            return Arc(centre, n, s.R, s.AngleOf(a), sweep);
        }

        /// <summary>The x axis of the plane with normal n (the drawing format's arbitrary axis rule).</summary>
        public static Vector3d AxisX(Vector3d n)
        {
            var ax = Math.Abs(n.X) < 1.0 / 64 && Math.Abs(n.Y) < 1.0 / 64 ? Vector3d.YAxis.CrossProduct(n) : Vector3d.ZAxis.CrossProduct(n);
            return ax.GetNormal();
        }

        public double Length => IsArc ? R * Math.Abs(Sweep) : A.DistanceTo(B);
        public bool IsFullCircle => IsArc && Math.Abs(Math.Abs(Sweep) - 2 * Math.PI) < 1e-12;

        public Point3d OnCircle(double angle) => C + U * (R * Math.Cos(angle)) + V * (R * Math.Sin(angle));
        public double AngleOf(Point3d p) { var d = p - C; return Math.Atan2(d.DotProduct(V), d.DotProduct(U)); }

        public Point3d At(double f) => IsArc ? OnCircle(A0 + Sweep * f) : A + (B - A) * f;

        /// <summary>dP/df.</summary>
        public Vector3d Deriv(double f)
        {
            if (!IsArc) return B - A;
            double t = A0 + Sweep * f;
            return (U * -Math.Sin(t) + V * Math.Cos(t)) * (R * Sweep);
        }

        /// <summary>The f of an angle on the circle, in [0, 2pi/|Sweep|); an angle just before the
        /// start gives a small negative f.</summary>
        public double FOfAngle(double angle)
        {
            double d = (angle - A0) * Math.Sign(Sweep);
            d %= 2 * Math.PI; if (d < 0) d += 2 * Math.PI;
            double f = d / Math.Abs(Sweep);
            double back = (2 * Math.PI - d) / Math.Abs(Sweep);
            return f > 1 && back < f - 1 ? -back : f;
        }

        /// <summary>The f of the point of the piece (or, with extend, of its line or circle) nearest to p.</summary>
        public double Closest(Point3d p, bool extend)
        {
            if (!IsArc)
            {
                var d = B - A;
                double l2 = d.DotProduct(d);
                double f = l2 == 0 ? 0 : (p - A).DotProduct(d) / l2;
                return extend ? f : Math.Max(0, Math.Min(1, f));
            }
            double g = FOfAngle(AngleOf(p));
            if (extend || (g >= 0 && g <= 1)) return g;
            return At(0).DistanceTo(p) <= At(1).DistanceTo(p) ? 0 : 1;
        }

        public Seg Reversed() => IsArc ? Arc(C, N, R, A0 + Sweep, -Sweep) : Line(B, A);

        public Seg Part(double f0, double f1) => IsArc ? Arc(C, N, R, A0 + Sweep * f0, Sweep * (f1 - f0)) : Line(At(f0), At(f1));

        /// <summary>The piece moved d to its right (looking along it, normal n up); an arc grows
        /// when it turns left. Null when an arc shrinks to nothing.</summary>
        public Seg Offset(double d, Vector3d n)
        {
            if (!IsArc)
            {
                var side = (B - A).GetNormal().CrossProduct(n.GetNormal()) * d;
                return Line(A + side, B + side);
            }
            double r = R + (Sweep * N.DotProduct(n) > 0 ? d : -d);
            return r <= 1e-12 ? null : Arc(C, N, r, A0, Sweep);
        }

        public Seg Transformed(Matrix3d m)
        {
            if (!IsArc) return Line(A.TransformBy(m), B.TransformBy(m));
            var c = C.TransformBy(m);
            var u = (OnCircle(A0) - C).TransformBy(m);
            var v = (OnCircle(A0 + Math.PI / 2) - C).TransformBy(m);
            var n = u.CrossProduct(v).GetNormal();
            var s = Arc(c, n, u.Length, 0, Sweep);
            return Arc(c, n, u.Length, s.AngleOf(c + u), Sweep);
        }

        /// <summary>Adds the piece's box corners to ext.</summary>
        public void Extend(ref Point3d min, ref Point3d max)
        {
            Grow(ref min, ref max, A); Grow(ref min, ref max, B);
            if (!IsArc) return;
            // The extreme angles of each world axis: where d/dt of (U cos t + V sin t) along it is 0.
            foreach (var k in new[] { 0, 1, 2 })
            {
                double ua = k == 0 ? U.X : k == 1 ? U.Y : U.Z, va = k == 0 ? V.X : k == 1 ? V.Y : V.Z;
                if (ua == 0 && va == 0) continue;
                double t = Math.Atan2(va, ua);
                foreach (var a in new[] { t, t + Math.PI })
                {
                    double f = FOfAngle(a);
                    if (f >= 0 && f <= 1) Grow(ref min, ref max, OnCircle(a));
                }
            }
        }

        private static void Grow(ref Point3d min, ref Point3d max, Point3d p)
        {
            min = new Point3d(Math.Min(min.X, p.X), Math.Min(min.Y, p.Y), Math.Min(min.Z, p.Z));
            max = new Point3d(Math.Max(max.X, p.X), Math.Max(max.Y, p.Y), Math.Max(max.Z, p.Z));
        }

        public static Extents3d Box(IEnumerable<Seg> segs)
        {
            var min = new Point3d(double.MaxValue, double.MaxValue, double.MaxValue);
            var max = new Point3d(double.MinValue, double.MinValue, double.MinValue);
            foreach (var s in segs) s.Extend(ref min, ref max);
            return new Extents3d(min, max);
        }

        /// <summary>The area the pieces enclose, closed by the line back to the start, in the
        /// plane with normal n (signed: positive counter-clockwise about n).</summary>
        public static double SignedArea(IList<Seg> segs, Vector3d n)
        {
            if (segs.Count == 0) return 0;
            var u = AxisX(n); var v = n.GetNormal().CrossProduct(u);
            var o = segs[0].A;
            double area = 0;
            foreach (var s in segs)
            {
                var a = s.A - o; var b = s.B - o;
                area += (a.DotProduct(u) * b.DotProduct(v) - b.DotProduct(u) * a.DotProduct(v)) / 2;
                if (s.IsArc) area += Math.Sign(s.N.DotProduct(n)) * s.R * s.R / 2 * (s.Sweep - Math.Sin(s.Sweep));
            }
            return area;
        }

        /// <summary>The points where the two pieces meet, with their f on a and on b, within
        /// their extents (ExtStart/ExtEnd let a line run on past its ends and an arc round its
        /// whole circle).</summary>
        public static IEnumerable<(double, double, Point3d)> Meet(Seg a, Seg b)
        {
            var found = new List<(double, double, Point3d)>();
            if (!a.IsArc && !b.IsArc) LineLine(a, b, found);
            else if (!a.IsArc) foreach (var (fb, fa, p) in LineArc(b, a)) found.Add((fa, fb, p));
            else if (!b.IsArc) found.AddRange(LineArc(a, b));
            else found.AddRange(ArcArc(a, b));
            foreach (var p in found) if (a.Admits(p.Item1) && b.Admits(p.Item2)) yield return p;
        }

        public bool Admits(double f)
        {
            const double eps = 1e-9;
            if (IsArc && (ExtStart || ExtEnd)) return true;
            return (f >= -eps || ExtStart) && (f <= 1 + eps || ExtEnd);
        }

        private static double Tol(Point3d p) => 1e-9 + 1e-10 * Math.Max(Math.Abs(p.X), Math.Max(Math.Abs(p.Y), Math.Abs(p.Z)));

        private static void LineLine(Seg a, Seg b, List<(double, double, Point3d)> found)
        {
            var d1 = a.B - a.A; var d2 = b.B - b.A; var r = a.A - b.A;
            double aa = d1.DotProduct(d1), bb = d1.DotProduct(d2), cc = d2.DotProduct(d2), dd = d1.DotProduct(r), ee = d2.DotProduct(r);
            double den = aa * cc - bb * bb;
            if (aa == 0 || cc == 0 || den <= 1e-14 * aa * cc) return;
            double s = (bb * ee - cc * dd) / den, t = (aa * ee - bb * dd) / den;
            if (a.At(s).DistanceTo(b.At(t)) <= Tol(a.At(s))) found.Add((s, t, a.At(s)));
        }

        /// <summary>Arc a with line b: (f of a, f of b, point).</summary>
        private static IEnumerable<(double, double, Point3d)> LineArc(Seg a, Seg b)
        {
            var p = b.A - a.C; var d = b.B - b.A;
            double px = p.DotProduct(a.U), py = p.DotProduct(a.V), pz = p.DotProduct(a.N);
            double dx = d.DotProduct(a.U), dy = d.DotProduct(a.V), dz = d.DotProduct(a.N);
            var ts = new List<double>();
            double tol = Tol(a.C);
            if (Math.Abs(pz) <= tol && Math.Abs(pz + dz) <= tol)
            {
                double qa = dx * dx + dy * dy, qb = 2 * (px * dx + py * dy), qc = px * px + py * py - a.R * a.R;
                if (qa == 0) yield break;
                double disc = qb * qb - 4 * qa * qc;
                if (disc < 0 && disc > -1e-9 * qb * qb) disc = 0;
                if (disc < 0) yield break;
                double sq = Math.Sqrt(disc);
                ts.Add((-qb - sq) / (2 * qa));
                if (sq > 0) ts.Add((-qb + sq) / (2 * qa));
            }
            else if (Math.Abs(dz) > 0)
            {
                double t = -pz / dz;
                double x = px + t * dx, y = py + t * dy;
                if (Math.Abs(Math.Sqrt(x * x + y * y) - a.R) <= tol) ts.Add(t);
            }
            foreach (var t in ts) { var q = b.At(t); yield return (a.FOfAngle(a.AngleOf(q)), t, q); }
        }

        private static IEnumerable<(double, double, Point3d)> ArcArc(Seg a, Seg b)
        {
            double tol = Tol(a.C);
            var dc = b.C - a.C;
            if (Math.Abs(a.N.CrossProduct(b.N).Length) > 1e-9 || Math.Abs(dc.DotProduct(a.N)) > tol) yield break;
            double x = dc.DotProduct(a.U), y = dc.DotProduct(a.V), d = Math.Sqrt(x * x + y * y);
            if (d <= tol || d > a.R + b.R + tol || d < Math.Abs(a.R - b.R) - tol) yield break;
            double l = (a.R * a.R - b.R * b.R + d * d) / (2 * d);
            double h = Math.Sqrt(Math.Max(0, a.R * a.R - l * l));
            double ux = x / d, uy = y / d;
            var pts = new List<Point3d> { a.C + a.U * (l * ux - h * uy) + a.V * (l * uy + h * ux) };
            if (h > tol) pts.Add(a.C + a.U * (l * ux + h * uy) + a.V * (l * uy - h * ux));
            foreach (var p in pts) yield return (a.FOfAngle(a.AngleOf(p)), b.FOfAngle(b.AngleOf(p)), p);
        }
    }

    /// <summary>IntersectWith for any two entities whose outlines are known.</summary>
    internal static class Intersections
    {
        public static void Find(Entity a, Entity b, Intersect mode, Point3dCollection points)
        {
            var sa = Extended(a, mode == Intersect.ExtendThis || mode == Intersect.ExtendBoth);
            var sb = Extended(b, mode == Intersect.ExtendArgument || mode == Intersect.ExtendBoth);
            if (sa == null || sb == null) return;
            foreach (var x in sa)
                foreach (var y in sb)
                    foreach (var (_, _, p) in Seg.Meet(x, y))
                    {
                        bool seen = false;
                        foreach (Point3d q in points) if (q.DistanceTo(p) <= 1e-9 * (1 + Math.Abs(p.X) + Math.Abs(p.Y))) seen = true;
                        if (!seen) points.Add(p);
                    }
        }

        /// <summary>The entity's pieces; extended, an open curve runs on past both ends.</summary>
        private static List<Seg> Extended(Entity e, bool extend)
        {
            var segs = e.Outline();
            if (segs == null || segs.Count == 0 || !extend || !(e is Curve c) || c.ClosedCurve) return segs;
            segs[0].ExtStart = true;
            segs[segs.Count - 1].ExtEnd = true;
            return segs;
        }
    }
}
