// Stand-in for the CAD host's API (Teigha.DatabaseServices): lines, arcs, circles and
// lightweight polylines with bulges and widths, their measures computed for real.
using System;
using System.Collections.Generic;
using System.Linq;
using Teigha.Geometry;
using Teigha.Runtime;

namespace Teigha.DatabaseServices
{
    public enum SegmentType { Line = 0, Arc = 1, Coincident = 2, Point = 3, Empty = 4 }

    /// <summary>A straight line; its parameter is the distance from the start.</summary>
    public class Line : Curve
    {
        public Line() { }
        public Line(Point3d startPoint, Point3d endPoint) { start = startPoint; end = endPoint; }

        private Point3d start, end;
        public override Point3d StartPoint { get => start; set => start = value; }
        public override Point3d EndPoint { get => end; set => end = value; }
        public Vector3d Normal { get; set; } = Vector3d.ZAxis;
        public Vector3d Delta => end - start;
        public double Length => start.DistanceTo(end);
        /// <summary>The direction's angle in the XY plane, 0 to 2pi.</summary>
        public double Angle { get { double a = Math.Atan2(end.Y - start.Y, end.X - start.X); return a < 0 ? a + 2 * Math.PI : a; } }
        internal override bool ClosedCurve => false;

        internal override List<Seg> Segs() => new List<Seg> { Seg.Line(start, end) };
        internal override double ParamOf(int i, double f) => f * Length;
        internal override void SegOf(double param, out int i, out double f) { i = 0; f = Length == 0 ? 0 : param / Length; }
        internal override Vector3d PlaneNormal => Normal;

        public override void TransformBy(Matrix3d transform)
        {
            start = start.TransformBy(transform);
            end = end.TransformBy(transform);
        }

        public override DBObjectCollection GetOffsetCurves(double offsetDist)
        {
            var s = Seg.Line(start, end).Offset(offsetDist, Normal);
            var l = (Line)Clone();
            l.start = s.A; l.end = s.B;
            return new DBObjectCollection { l };
        }

        internal override Curve Part(double from, double to)
        {
            var l = (Line)Clone();
            l.start = GetPointAtParameter(from); l.end = GetPointAtParameter(to);
            return l;
        }

        public override void ReverseCurve() { var t = start; start = end; end = t; }

        public override void Extend(bool extendStart, Point3d toPoint) { if (extendStart) start = toPoint; else end = toPoint; }
    }

    /// <summary>A circle; its parameter is the angle from its x axis.</summary>
    public class Circle : Curve
    {
        public Circle() { }
        public Circle(Point3d center, Vector3d normal, double radius) { Center = center; Normal = normal; Radius = radius; }

        public Point3d Center { get; set; }
        public Vector3d Normal { get; set; } = Vector3d.ZAxis;
        public double Radius { get; set; }
        internal override bool ClosedCurve => true;

        internal override List<Seg> Segs() => new List<Seg> { Seg.Arc(Center, Normal, Radius, 0, 2 * Math.PI) };
        internal override double ParamOf(int i, double f) => 2 * Math.PI * f;
        internal override void SegOf(double param, out int i, out double f) { i = 0; f = param / (2 * Math.PI); }
        internal override Vector3d PlaneNormal => Normal;

        public override void TransformBy(Matrix3d transform)
        {
            var s = Segs()[0].Transformed(transform);
            Center = s.C; Normal = s.N; Radius = s.R;
        }

        public override DBObjectCollection GetOffsetCurves(double offsetDist)
        {
            if (Radius + offsetDist <= 0) throw Err.Status(ErrorStatus.InvalidInput);
            var c = (Circle)Clone();
            c.Radius = Radius + offsetDist;
            return new DBObjectCollection { c };
        }

        internal override Curve Part(double from, double to)
        {
            var a = new Arc(Center, Normal, Radius, from, to);
            a.SetPropertiesFrom(this);
            return a;
        }
    }

    /// <summary>An arc turning counter-clockwise about its normal from StartAngle to EndAngle;
    /// its parameter is the angle.</summary>
    public class Arc : Curve
    {
        private double startAngle, endAngle;

        public Arc() { }
        public Arc(Point3d center, double radius, double startAngle, double endAngle) : this(center, Vector3d.ZAxis, radius, startAngle, endAngle) { }
        public Arc(Point3d center, Vector3d normal, double radius, double startAngle, double endAngle)
        {
            Center = center; Normal = normal; Radius = radius; StartAngle = startAngle; EndAngle = endAngle;
        }

        public Point3d Center { get; set; }
        public Vector3d Normal { get; set; } = Vector3d.ZAxis;
        public double Radius { get; set; }
        public double StartAngle { get => startAngle; set => startAngle = Norm(value); }
        public double EndAngle { get => endAngle; set => endAngle = Norm(value); }
        public double TotalAngle { get { double t = endAngle - startAngle; return t <= 0 ? t + 2 * Math.PI : t; } }
        public double Length => Radius * TotalAngle;
        internal override bool ClosedCurve => false;

        private static double Norm(double a) { a %= 2 * Math.PI; return a < 0 ? a + 2 * Math.PI : a; }

        internal override List<Seg> Segs() => new List<Seg> { Seg.Arc(Center, Normal, Radius, startAngle, TotalAngle) };
        internal override double ParamOf(int i, double f) => startAngle + TotalAngle * f;
        internal override void SegOf(double param, out int i, out double f) { i = 0; f = (param - startAngle) / TotalAngle; }
        internal override Vector3d PlaneNormal => Normal;

        internal void SetFrom(Seg s)
        {
            Center = s.C; Normal = s.N; Radius = s.R;
            StartAngle = s.Sweep >= 0 ? s.A0 : s.A0 + s.Sweep;
            EndAngle = s.Sweep >= 0 ? s.A0 + s.Sweep : s.A0;
        }

        public override void TransformBy(Matrix3d transform) => SetFrom(Segs()[0].Transformed(transform));

        public override DBObjectCollection GetOffsetCurves(double offsetDist)
        {
            if (Radius + offsetDist <= 0) throw Err.Status(ErrorStatus.InvalidInput);
            var a = (Arc)Clone();
            a.Radius = Radius + offsetDist;
            return new DBObjectCollection { a };
        }

        internal override Curve Part(double from, double to)
        {
            var a = (Arc)Clone();
            a.StartAngle = from; a.EndAngle = to;
            return a;
        }

        /// <summary>Turns the arc the other way round: same points, start and end swapped, the
        /// normal reversed.</summary>
        public override void ReverseCurve() => SetFrom(Segs()[0].Reversed());

        public override void Extend(bool extendStart, Point3d toPoint)
        {
            var s = Segs()[0];
            if (extendStart) StartAngle = s.AngleOf(toPoint); else EndAngle = s.AngleOf(toPoint);
        }
    }

    /// <summary>A lightweight polyline: 2D vertices in the plane of its normal at its elevation,
    /// each with the bulge (tangent of a quarter of the arc's angle) and widths of the piece that
    /// starts there.</summary>
    public class Polyline : Curve
    {
        private struct Vertex
        {
            public Point2d Point; public double Bulge, StartWidth, EndWidth;
        }

        private List<Vertex> vertices = new List<Vertex>();

        public Polyline() { }
        public Polyline(int vertices) { this.vertices.Capacity = vertices; }

        internal override void CopyLists() { vertices = new List<Vertex>(vertices); }

        public new bool Closed { get; set; }
        internal override bool ClosedCurve => Closed;
        public double Elevation { get; set; }
        public Vector3d Normal { get; set; } = Vector3d.ZAxis;
        public double Thickness { get; set; }
        public int NumberOfVertices => vertices.Count;
        public bool HasBulges => vertices.Any(v => v.Bulge != 0);

        /// <summary>The width of all pieces when they share one.</summary>
        public double ConstantWidth
        {
            get
            {
                if (vertices.Count == 0) return 0;
                double w = vertices[0].StartWidth;
                if (vertices.Any(v => v.StartWidth != w || v.EndWidth != w)) throw Err.Status(ErrorStatus.NotApplicable);
                return w;
            }
            set { for (int i = 0; i < vertices.Count; i++) { var v = vertices[i]; v.StartWidth = v.EndWidth = value; vertices[i] = v; } }
        }

        /// <summary>The length along all pieces (the closing one included when closed).</summary>
        public double Length => Segs().Sum(s => s.Length);

        private Vertex At(int index)
        {
            if (index < 0 || index >= vertices.Count) throw Err.Status("InvalidIndex");
            return vertices[index];
        }

        private void Set(int index, Vertex v) { At(index); vertices[index] = v; }

        public void AddVertexAt(int index, Point2d pt, double bulge, double startWidth, double endWidth)
        {
            if (index < 0 || index > vertices.Count) throw Err.Status("InvalidIndex");
            vertices.Insert(index, new Vertex { Point = pt, Bulge = bulge, StartWidth = startWidth, EndWidth = endWidth });
        }

        public void RemoveVertexAt(int index) { At(index); vertices.RemoveAt(index); }

        public void Reset(bool reuse, int vertices)
        {
            if (!reuse) this.vertices.Clear();
            else if (vertices < this.vertices.Count) this.vertices.RemoveRange(vertices, this.vertices.Count - vertices);
        }

        public Point2d GetPoint2dAt(int index) => At(index).Point;
        public Point3d GetPoint3dAt(int index) => To3d(At(index).Point);
        public void SetPointAt(int index, Point2d pt) { var v = At(index); v.Point = pt; Set(index, v); }
        public double GetBulgeAt(int index) => At(index).Bulge;
        public void SetBulgeAt(int index, double bulge) { var v = At(index); v.Bulge = bulge; Set(index, v); }
        public double GetStartWidthAt(int index) => At(index).StartWidth;
        public double GetEndWidthAt(int index) => At(index).EndWidth;
        public void SetStartWidthAt(int index, double startWidth) { var v = At(index); v.StartWidth = startWidth; Set(index, v); }
        public void SetEndWidthAt(int index, double endWidth) { var v = At(index); v.EndWidth = endWidth; Set(index, v); }

        /// <summary>A vertex in world coordinates: x and y in the plane of the normal, at the elevation.</summary>
        private Point3d To3d(Point2d p)
        {
            var u = Seg.AxisX(Normal); var n = Normal.GetNormal(); var v = n.CrossProduct(u);
            return Point3d.Origin + u * p.X + v * p.Y + n * Elevation;
        }

        private Point2d To2d(Point3d p)
        {
            var u = Seg.AxisX(Normal); var v = Normal.GetNormal().CrossProduct(u);
            var d = p - Point3d.Origin;
            return new Point2d(d.DotProduct(u), d.DotProduct(v));
        }

        private int SegmentCount => vertices.Count < 2 ? 0 : Closed ? vertices.Count : vertices.Count - 1;

        internal override List<Seg> Segs()
        {
            var list = new List<Seg>();
            if (vertices.Count == 1) list.Add(Seg.Line(GetPoint3dAt(0), GetPoint3dAt(0)));
            for (int i = 0; i < SegmentCount; i++)
                list.Add(Seg.Bulge(GetPoint3dAt(i), GetPoint3dAt((i + 1) % vertices.Count), vertices[i].Bulge, Normal));
            return list;
        }

        internal override Vector3d PlaneNormal => Normal;

        public override Point3d StartPoint
        {
            get => GetPoint3dAt(0);
            set => SetPointAt(0, To2d(value));
        }

        public override Point3d EndPoint
        {
            get => Closed ? GetPoint3dAt(0) : GetPoint3dAt(vertices.Count - 1);
            set => SetPointAt(Closed ? 0 : vertices.Count - 1, To2d(value));
        }

        public override double EndParam => vertices.Count == 0 ? throw Err.Status(ErrorStatus.InvalidInput) : Math.Max(0, SegmentCount);

        public SegmentType GetSegmentType(int index)
        {
            if (vertices.Count == 1 && index == 0) return SegmentType.Point;
            if (index < 0 || index >= SegmentCount) return SegmentType.Empty;
            var a = vertices[index].Point; var b = vertices[(index + 1) % vertices.Count].Point;
            if (a.GetDistanceTo(b) == 0) return SegmentType.Coincident;
            return vertices[index].Bulge == 0 ? SegmentType.Line : SegmentType.Arc;
        }

        private Seg Piece(int index, SegmentType type)
        {
            if (GetSegmentType(index) != type) throw Err.Status(ErrorStatus.WrongObjectType);
            return Segs()[index];
        }

        public LineSegment3d GetLineSegmentAt(int index) { var s = Piece(index, SegmentType.Line); return new LineSegment3d(s.A, s.B); }

        public LineSegment2d GetLineSegment2dAt(int index)
        {
            Piece(index, SegmentType.Line);
            return new LineSegment2d(vertices[index].Point, vertices[(index + 1) % vertices.Count].Point);
        }

        public CircularArc3d GetArcSegmentAt(int index)
        {
            var s = Piece(index, SegmentType.Arc);
            return new CircularArc3d(s.A, s.At(0.5), s.B);
        }

        public CircularArc2d GetArcSegment2dAt(int index)
        {
            var s = Piece(index, SegmentType.Arc);
            return new CircularArc2d(To2d(s.A), To2d(s.At(0.5)), To2d(s.B));
        }

        public override void TransformBy(Matrix3d transform)
        {
            var pts = Enumerable.Range(0, vertices.Count).Select(i => GetPoint3dAt(i).TransformBy(transform)).ToList();
            var ax = Seg.AxisX(Normal); var n0 = Normal.GetNormal();
            var tx = ax.TransformBy(transform); var ty = n0.CrossProduct(ax).TransformBy(transform);
            var n = tx.CrossProduct(ty).GetNormal();
            Normal = n;
            if (pts.Count > 0) Elevation = (pts[0] - Point3d.Origin).DotProduct(n);
            double scale = tx.Length;
            for (int i = 0; i < vertices.Count; i++)
            {
                var v = vertices[i];
                v.Point = To2d(pts[i]); v.StartWidth *= scale; v.EndWidth *= scale;
                vertices[i] = v;
            }
            Thickness *= scale;
        }

        /// <summary>Builds the vertices from pieces joined end to start.</summary>
        internal void SetFrom(IList<Seg> segs, bool closed)
        {
            vertices.Clear();
            Closed = closed;
            if (segs.Count == 0) return;
            Elevation = (segs[0].A - Point3d.Origin).DotProduct(Normal.GetNormal());
            foreach (var s in segs)
                vertices.Add(new Vertex { Point = To2d(s.A), Bulge = s.IsArc ? Math.Tan(s.Sweep / 4) * Math.Sign(s.N.DotProduct(Normal)) : 0 });
            if (!closed) vertices.Add(new Vertex { Point = To2d(segs[segs.Count - 1].B) });
        }

        public override DBObjectCollection GetOffsetCurves(double offsetDist)
        {
            var segs = Offsets.Chain(Segs(), offsetDist, Normal, Closed);
            var result = new DBObjectCollection();
            if (segs.Count == 0) return result;
            var p = (Polyline)Clone();
            p.SetFrom(segs, Closed);
            result.Add(p);
            return result;
        }

        internal override Curve Part(double from, double to)
        {
            var p = (Polyline)Clone();
            p.SetFrom(SegsBetween(from, to), false);
            return p;
        }

        public override void ReverseCurve()
        {
            var segs = Segs().Select(s => s.Reversed()).Reverse().ToList();
            if (Closed && segs.Count > 0) { segs.Insert(0, segs[segs.Count - 1]); segs.RemoveAt(segs.Count - 1); }
            var widths = vertices.Select(v => (v.EndWidth, v.StartWidth)).Reverse().ToList();
            SetFrom(segs, Closed);
            for (int i = 0; i < vertices.Count && i < widths.Count; i++)
            {
                var v = vertices[i];
                (v.StartWidth, v.EndWidth) = widths[Closed ? (i + widths.Count - 1) % widths.Count : i];
                vertices[i] = v;
            }
        }

        public override void Extend(bool extendStart, Point3d toPoint)
        {
            if (extendStart) StartPoint = toPoint; else EndPoint = toPoint;
        }

        /// <summary>Breaks the polyline into lines and arcs.</summary>
        public override void Explode(DBObjectCollection entitySet)
        {
            foreach (var s in Segs())
            {
                Curve c;
                if (s.IsArc) { var a = new Arc(); a.SetFrom(s); c = a; }
                else c = new Line(s.A, s.B) { Normal = Normal };
                c.SetPropertiesFrom(this);
                entitySet.Add(c);
            }
        }

        /// <summary>Replaces the vertex at the index: its point, bulge and widths.</summary>
        /// <summary>A copy of the polyline with a vertex put in where the point falls on it (none
        /// when it falls on a vertex); an arc piece is split into two arcs.</summary>
        public Polyline(Polyline source, Point3d point)
        {
            SetPropertiesFrom(source);
            vertices = new List<Vertex>(source.vertices);
            Closed = source.Closed; Elevation = source.Elevation; Normal = source.Normal;
            Point3d on = source.GetClosestPointTo(point, false);
            double param = source.GetParameterAtPoint(on);
            int i = (int)Math.Floor(param);
            double f = param - i;
            if (f < 1e-9 || f > 1 - 1e-9 || i >= vertices.Count) return;
            double sweep = 4 * Math.Atan(vertices[i].Bulge);
            var v = vertices[i]; v.Bulge = Math.Tan(sweep * f / 4); vertices[i] = v;
            vertices.Insert(i + 1, new Vertex { Point = To2d(on), Bulge = Math.Tan(sweep * (1 - f) / 4) });
        }

        public void SetVertexAt(int index, Point2d pt, double bulge, double startWidth, double endWidth) =>
            Set(index, new Vertex { Point = pt, Bulge = bulge, StartWidth = startWidth, EndWidth = endWidth });

        /// <summary>The polyline's kind (a plain polyline unless set otherwise).</summary>
        public int PolylineType { get; set; }
    }

    /// <summary>Kinds of polyline.</summary>
    public enum PolylineType { PT_POLY = 0 }

    /// <summary>Offsets of a chain of pieces.</summary>
    internal static class Offsets
    {
        /// <summary>Each piece moved d to its right, neighbours joined where their lines or
        /// circles meet (nearest to where they ended); where they don't meet the gap is bridged
        /// by a straight piece.</summary>
        public static List<Seg> Chain(List<Seg> segs, double d, Vector3d n, bool closed)
        {
            var off = segs.Where(s => s.Length > 0).Select(s => s.Offset(d, n)).Where(s => s != null).ToList();
            int count = off.Count;
            if (count == 0) return off;
            var starts = off.Select(s => s.A).ToArray();
            var ends = off.Select(s => s.B).ToArray();
            var bridged = new bool[count];
            int joins = closed ? count : count - 1;
            for (int k = 0; k < joins; k++)
            {
                var a = off[k]; var b = off[(k + 1) % count];
                var ea = Extend(a); var eb = Extend(b);
                Point3d? best = null;
                foreach (var (_, _, p) in Seg.Meet(ea, eb))
                    if (best == null || p.DistanceTo(a.B) < best.Value.DistanceTo(a.B)) best = p;
                if (best.HasValue && !(a.B.DistanceTo(b.A) < 1e-9))
                {
                    ends[k] = best.Value; starts[(k + 1) % count] = best.Value;
                }
                else bridged[k] = a.B.DistanceTo(b.A) > 1e-9;
            }
            var result = new List<Seg>();
            for (int k = 0; k < count; k++)
            {
                result.Add(Between(off[k], starts[k], ends[k]));
                if (bridged[k] && (k + 1 < count || closed)) result.Add(Seg.Line(ends[k], starts[(k + 1) % count]));
            }
            return result;
        }

        private static Seg Extend(Seg s)
        {
            var e = s.IsArc ? Seg.Arc(s.C, s.N, s.R, s.A0, s.Sweep) : Seg.Line(s.A, s.B);
            e.ExtStart = e.ExtEnd = true;
            return e;
        }

        /// <summary>The piece's line or circle from one point to another, turning the piece's way.</summary>
        private static Seg Between(Seg s, Point3d from, Point3d to)
        {
            if (!s.IsArc) return Seg.Line(from, to);
            double a0 = s.AngleOf(from), a1 = s.AngleOf(to);
            double sweep = (a1 - a0) * Math.Sign(s.Sweep);
            sweep %= 2 * Math.PI; if (sweep < 0) sweep += 2 * Math.PI;
            if (sweep < 1e-12 && Math.Abs(s.Sweep) > Math.PI) sweep = 2 * Math.PI;
            return Seg.Arc(s.C, s.N, s.R, a0, sweep * Math.Sign(s.Sweep));
        }
    }
}
