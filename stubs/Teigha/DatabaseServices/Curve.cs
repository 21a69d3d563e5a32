// Stand-in for the CAD host's API (Teigha.DatabaseServices): the curve, whose measures are
// computed from its straight and circular pieces.
using System;
using System.Collections.Generic;
using System.Linq;
using Teigha.Geometry;
using Teigha.Runtime;

namespace Teigha.DatabaseServices
{
    /// <summary>A curve made of pieces; its parameter runs by default from 0, one unit per piece
    /// (a line counts its length, an arc or circle its angle).</summary>
    public abstract class Curve : Entity
    {
        protected Curve() { }
        protected internal Curve(IntPtr unmanagedObjPtr, bool autoDelete) : base(unmanagedObjPtr, autoDelete) { }

        /// <summary>The curve's pieces in order.</summary>
        internal virtual List<Seg> Segs() => throw Err.Status(ErrorStatus.NotImplementedYet);

        internal override List<Seg> Outline() => Segs();

        /// <summary>The parameter at f along piece i.</summary>
        internal virtual double ParamOf(int i, double f) => i + f;

        /// <summary>The piece and the f along it at a parameter.</summary>
        internal virtual void SegOf(double param, out int i, out double f)
        {
            int n = Segs().Count;
            i = Math.Max(0, Math.Min(n - 1, (int)Math.Floor(param)));
            f = param - i;
        }

        /// <summary>The curve's plane normal.</summary>
        internal virtual Vector3d PlaneNormal => Vector3d.ZAxis;
        internal override Vector3d EcsNormal => PlaneNormal;

        public virtual double StartParam => ParamOf(0, 0);
        public virtual double EndParam => ParamOf(Segs().Count - 1, 1);

        public virtual Point3d StartPoint
        {
            get => Segs()[0].At(0);
            set => throw Err.Status(ErrorStatus.NotApplicable);
        }

        public virtual Point3d EndPoint
        {
            get { var s = Segs(); return s[s.Count - 1].At(1); }
            set => throw Err.Status(ErrorStatus.NotApplicable);
        }

        public virtual bool Closed => ClosedCurve;

        /// <summary>Whether the curve ends where it starts (a polyline: whether it is marked closed).</summary>
        internal virtual bool ClosedCurve => StartPoint.IsEqualTo(EndPoint);
        /// <summary>Whether the curve's lines and arcs lie in one plane.</summary>
        public bool IsPlanar
        {
            get
            {
                var pts = Segs().SelectMany(s => new[] { s.At(0), s.At(0.25), s.At(0.5), s.At(1) }).ToList();
                Vector3d normal = new Vector3d();
                for (int i = 2; i < pts.Count && normal.Length < 1e-9; i++) normal = (pts[1] - pts[0]).CrossProduct(pts[i] - pts[0]);
                return normal.Length < 1e-9 || pts.All(p => Math.Abs((p - pts[0]).DotProduct(normal.GetNormal())) < 1e-9);
            }
        }

        /// <summary>The area enclosed by the curve closed back to its start.</summary>
        public virtual double Area => Math.Abs(Seg.SignedArea(Segs(), PlaneNormal));

        internal override bool HasExtents => Segs().Count > 0;
        public override Extents3d GeometricExtents => Seg.Box(Segs());

        private void CheckParam(double param)
        {
            double tol = 1e-9 * (1 + Math.Abs(EndParam - StartParam));
            if (param < StartParam - tol || param > EndParam + tol) throw Err.Status(ErrorStatus.InvalidInput);
        }

        public Point3d GetPointAtParameter(double value)
        {
            CheckParam(value);
            SegOf(value, out int i, out double f);
            return Segs()[i].At(f);
        }

        public double GetDistanceAtParameter(double value)
        {
            CheckParam(value);
            SegOf(value, out int i, out double f);
            var segs = Segs();
            double d = 0;
            for (int k = 0; k < i; k++) d += segs[k].Length;
            return d + segs[i].Length * f;
        }

        public double GetParameterAtDistance(double dist)
        {
            var segs = Segs();
            double total = segs.Sum(s => s.Length);
            if (dist < -1e-9 * (1 + total) || dist > total + 1e-9 * (1 + total)) throw Err.Status(ErrorStatus.InvalidInput);
            for (int i = 0; i < segs.Count; i++)
            {
                double l = segs[i].Length;
                if (dist <= l || i == segs.Count - 1) return ParamOf(i, l == 0 ? 0 : Math.Max(0, Math.Min(1, dist / l)));
                dist -= l;
            }
            return EndParam;
        }

        public Point3d GetPointAtDist(double value) => GetPointAtParameter(GetParameterAtDistance(value));

        /// <summary>The parameter of a point on the curve; a point off the curve is an error.</summary>
        public double GetParameterAtPoint(Point3d point)
        {
            var segs = Segs();
            int best = -1; double bestF = 0, bestD = double.MaxValue;
            for (int i = 0; i < segs.Count; i++)
            {
                double f = segs[i].Closest(point, false);
                double d = segs[i].At(f).DistanceTo(point);
                if (d < bestD - 1e-12) { best = i; bestF = f; bestD = d; }
            }
            double tol = 1e-6 + 1e-9 * Math.Max(Math.Abs(point.X), Math.Abs(point.Y));
            if (best < 0 || bestD > tol) throw Err.Status(ErrorStatus.InvalidInput);
            return ParamOf(best, bestF);
        }

        public double GetDistAtPoint(Point3d point) => GetDistanceAtParameter(GetParameterAtPoint(point));

        /// <summary>The point of the curve (with extend, of its lines run on past the ends and its
        /// arcs round their circles) nearest to the given one.</summary>
        public Point3d GetClosestPointTo(Point3d givenPoint, bool extend)
        {
            var segs = Segs();
            if (extend && !ClosedCurve && segs.Count > 0) { segs[0].ExtStart = true; segs[segs.Count - 1].ExtEnd = true; }
            Point3d best = default; double bestD = double.MaxValue;
            for (int i = 0; i < segs.Count; i++)
            {
                var s = segs[i];
                double f = s.Closest(givenPoint, true);
                if (!(s.IsArc && (s.ExtStart || s.ExtEnd)) && ((f < 0 && !s.ExtStart) || (f > 1 && !s.ExtEnd))) f = s.Closest(givenPoint, false);
                var p = s.At(f);
                double d = p.DistanceTo(givenPoint);
                if (d < bestD) { best = p; bestD = d; }
            }
            return best;
        }

        /// <summary>dP/dparameter.</summary>
        public Vector3d GetFirstDerivative(double value)
        {
            CheckParam(value);
            SegOf(value, out int i, out double f);
            double span = ParamOf(i, 1) - ParamOf(i, 0);
            return Segs()[i].Deriv(f) * (1 / span);
        }

        public Vector3d GetFirstDerivative(Point3d point) => GetFirstDerivative(GetParameterAtPoint(point));

        /// <summary>The curve moved the distance to its right (left when negative), looking along
        /// it in its plane: a line stays a line, an arc or circle changes radius, a polyline's
        /// pieces are moved and joined at their new corners.</summary>
        public virtual DBObjectCollection GetOffsetCurves(double offsetDist) => throw Err.Status(ErrorStatus.NotApplicable);

        /// <summary>The pieces of the curve between the given points on it.</summary>
        public virtual DBObjectCollection GetSplitCurves(Point3dCollection points)
        {
            var pars = new DoubleCollection();
            foreach (Point3d p in points) pars.Add(GetParameterAtPoint(p));
            return GetSplitCurves(pars);
        }

        /// <summary>The pieces of the curve between the given parameters.</summary>
        public virtual DBObjectCollection GetSplitCurves(DoubleCollection value)
        {
            var pars = new List<double>();
            foreach (double p in value) pars.Add(p);
            double tol = 1e-9 * (1 + Math.Abs(EndParam - StartParam));
            pars = pars.Where(p => p >= StartParam - tol && p <= EndParam + tol).OrderBy(p => p).ToList();
            var cuts = new List<double>();
            foreach (var p in pars) if (cuts.Count == 0 || p - cuts[cuts.Count - 1] > tol) cuts.Add(p);
            var result = new DBObjectCollection();
            if (ClosedCurve && cuts.Count > 0)
            {
                // A closed curve is cut round from the first point back to it.
                for (int k = 0; k < cuts.Count; k++)
                    AddPart(result, cuts[k], k + 1 < cuts.Count ? cuts[k + 1] : cuts[0] + (EndParam - StartParam));
                return result;
            }
            var bounds = new List<double> { StartParam };
            bounds.AddRange(cuts.Where(c => c > StartParam + tol && c < EndParam - tol));
            bounds.Add(EndParam);
            for (int k = 0; k + 1 < bounds.Count; k++) AddPart(result, bounds[k], bounds[k + 1]);
            return result;
        }

        private void AddPart(DBObjectCollection result, double from, double to)
        {
            var part = Part(from, to);
            if (part == null) return;
            part.Layer = Layer; part.Color = Color; part.Linetype = Linetype; part.LineWeight = LineWeight;
            result.Add(part);
        }

        /// <summary>The curve from one parameter to another (past EndParam on a closed curve: round
        /// through the start).</summary>
        internal virtual Curve Part(double from, double to) => throw Err.Status(ErrorStatus.NotApplicable);

        /// <summary>The pieces between two parameters, wrapping round on a closed curve.</summary>
        internal List<Seg> SegsBetween(double from, double to)
        {
            var list = new List<Seg>();
            if (to > EndParam + 1e-12)
            {
                list.AddRange(SegsBetween(from, EndParam));
                list.AddRange(SegsBetween(StartParam, to - (EndParam - StartParam)));
                return list;
            }
            var segs = Segs();
            for (int i = 0; i < segs.Count; i++)
            {
                double p0 = ParamOf(i, 0), p1 = ParamOf(i, 1);
                double a = Math.Max(from, p0), b = Math.Min(to, p1);
                if (b - a > 1e-12 * (1 + Math.Abs(p1 - p0))) list.Add(segs[i].Part((a - p0) / (p1 - p0), (b - p0) / (p1 - p0)));
            }
            return list;
        }

        public virtual void ReverseCurve() => throw Err.Status(ErrorStatus.NotApplicable);

        /// <summary>Runs the start (or end) of the curve on to the point.</summary>
        public virtual void Extend(bool extendStart, Point3d toPoint) => throw Err.Status(ErrorStatus.NotApplicable);

        public override void Explode(DBObjectCollection entitySet) => throw Err.Status(ErrorStatus.NotApplicable);

        /// <summary>The curve as a spline that follows it exactly: each line, and each arc piece of
        /// at most a quarter turn, one rational quadratic span.</summary>
        public Spline Spline
        {
            get
            {
                var ctrl = new Point3dCollection();
                var weights = new DoubleCollection();
                var knots = new DoubleCollection { 0, 0, 0 };
                int spans = 0;
                foreach (var s in Segs())
                {
                    int n = s.IsArc ? Math.Max(1, (int)Math.Ceiling(Math.Abs(s.Sweep) / (Math.PI / 2) - 1e-9)) : 1;
                    for (int k = 0; k < n; k++)
                    {
                        var part = n == 1 ? s : s.Part((double)k / n, (double)(k + 1) / n);
                        if (ctrl.Count == 0) { ctrl.Add(part.A); weights.Add(1); }
                        if (part.IsArc)
                        {
                            // The middle control point is where the end tangents meet.
                            double half = part.Sweep / 2;
                            ctrl.Add(part.C + (part.OnCircle(part.A0 + half) - part.C) * (1 / Math.Cos(half)));
                            weights.Add(Math.Cos(half));
                        }
                        else { ctrl.Add(part.A + (part.B - part.A) * 0.5); weights.Add(1); }
                        ctrl.Add(part.B); weights.Add(1);
                        spans++;
                        knots.Add(spans); knots.Add(spans);
                    }
                }
                knots.Add(spans);
                var spline = new Spline(2, true, ClosedCurve, false, ctrl, knots, weights, 0, 0);
                spline.SetPropertiesFrom(this);
                return spline;
            }
        }

        /// <summary>A line from a line segment, an arc from a circular arc.</summary>
        public static Curve CreateFromGeCurve(Curve3d geCurve)
        {
            if (geCurve is LineSegment3d l) return new Line(l.StartPoint, l.EndPoint);
            if (!(geCurve is CircularArc3d c)) throw Err.Status(ErrorStatus.NotApplicable);
            var s = Seg.Arc(c.Center, c.Normal, c.Radius, 0, c.EndAngle - c.StartAngle);
            var arc = new Arc();
            arc.SetFrom(Seg.Arc(c.Center, c.Normal, c.Radius, s.AngleOf(c.StartPoint), c.EndAngle - c.StartAngle));
            return arc;
        }
    }
}
