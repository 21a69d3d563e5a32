// Stand-in for the CAD host's API (Teigha.DatabaseServices): points, 3D faces, 2D and 3D
// polylines with their vertices, polyface meshes, ellipses and splines (measured along a fine
// chain of chords), and surfaces.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Teigha.Geometry;
using Teigha.Runtime;

namespace Teigha.DatabaseServices
{
    public class DBPoint : Entity
    {
        public DBPoint(Point3d position) { Position = position; }

        public Point3d Position { get; set; }

        public override Extents3d GeometricExtents => new Extents3d(Position, Position);
        public override void TransformBy(Matrix3d transform) { Position = Position.TransformBy(transform); }
    }

    /// <summary>A 3D face: four corners (the fourth equal to the third for a triangle).</summary>
    public class Face : Entity
    {
        private Point3d[] corners = new Point3d[4];

        public Face(Point3d pointer0, Point3d pointer1, Point3d pointer2, Point3d pointer3, bool e0vis, bool e1vis, bool e2vis, bool e3vis)
        {
            corners = new[] { pointer0, pointer1, pointer2, pointer3 };
        }

        public Face(Point3d pointer0, Point3d pointer1, Point3d pointer2, bool e0vis, bool e1vis, bool e2vis, bool e3vis)
            : this(pointer0, pointer1, pointer2, pointer2, e0vis, e1vis, e2vis, e3vis) { }

        internal override void CopyLists() { corners = (Point3d[])corners.Clone(); }

        public Point3d GetVertexAt(short index) => Corner(index);
        public Point3d GetVertexAt(int index) => Corner(index);
        public void SetVertexAt(short index, Point3d point) { Corner(index); corners[index] = point; }
        public void SetVertexAt(int index, Point3d point) { Corner(index); corners[index] = point; }

        private Point3d Corner(int index)
        {
            if (index < 0 || index > 3) throw Err.Status("InvalidIndex");
            return corners[index];
        }

        public override Extents3d GeometricExtents
        {
            get { var e = new Extents3d(corners[0], corners[0]); foreach (var p in corners) e.AddPoint(p); return e; }
        }

        internal override List<Seg> Outline()
        {
            var segs = new List<Seg>();
            for (int i = 0; i < 4; i++) if (!corners[i].IsEqualTo(corners[(i + 1) % 4])) segs.Add(Seg.Line(corners[i], corners[(i + 1) % 4]));
            return segs;
        }

        public override void TransformBy(Matrix3d transform)
        {
            for (int i = 0; i < 4; i++) corners[i] = corners[i].TransformBy(transform);
        }

        /// <summary>Breaks the face into its edges as lines.</summary>
        public override void Explode(DBObjectCollection entitySet)
        {
            foreach (var s in Outline()) { var l = new Line(s.A, s.B); l.SetPropertiesFrom(this); entitySet.Add(l); }
        }

        /// <summary>Not done by the stand-in: it keeps no surface geometry.</summary>
        public Surface NurbSurface() => throw Err.Status(ErrorStatus.NotImplementedYet);
    }

    public enum Poly3dType { SimplePoly = 0 }
    public enum Vertex2dType { SplineControlVertex = 2 }

    public class PolylineVertex3d : Entity
    {
        public PolylineVertex3d(Point3d point) { Position = point; }
        public Point3d Position { get; set; }
        public override Extents3d GeometricExtents => new Extents3d(Position, Position);
        public override void TransformBy(Matrix3d transform) { Position = Position.TransformBy(transform); }
    }

    public class Vertex2d : Entity
    {
        public Point3d Position { get; set; }
        public double Bulge { get; set; }
        public Vertex2dType VertexType { get; set; }
        public override Extents3d GeometricExtents => new Extents3d(Position, Position);
        public override void TransformBy(Matrix3d transform) { Position = Position.TransformBy(transform); }
    }

    /// <summary>A polyline whose vertices are objects of their own; enumerates the vertices' ids.</summary>
    public abstract class VertexPolyline<TVertex> : Curve, IEnumerable where TVertex : Entity
    {
        private List<TVertex> vertices = new List<TVertex>();
        internal override void CopyLists() { vertices = new List<TVertex>(vertices); }
        internal List<TVertex> Vertices => vertices;

        public new bool Closed { get; set; }
        internal override bool ClosedCurve => Closed;

        /// <summary>Adds the vertex at the end (and to the database when the polyline is in one).</summary>
        public ObjectId AppendVertex(TVertex vertexToAppend)
        {
            Database?.TransactionManager.TopTransaction?.Remember(this);
            vertices.Add(vertexToAppend);
            return Database == null ? ObjectId.Null : Database.AddObject(vertexToAppend, ObjectId);
        }

        internal override void AddSubObjects()
        {
            foreach (var v in vertices) if (v.Database == null) Database.AddObject(v, ObjectId);
        }

        internal override void DetachSubObjects() { vertices = vertices.Select(v => (TVertex)v.Clone()).ToList(); }
        internal override void DropChild(ObjectId id) => vertices.Remove(id.Obj as TVertex);

        internal IEnumerable<TVertex> Live => vertices.Where(v => !v.IsErased);

        public IEnumerator GetEnumerator() => Live.Select(v => v.ObjectId).ToList().GetEnumerator();

        public double Length => Segs().Sum(s => s.Length);

        public override double EndParam => Math.Max(0, Closed ? Live.Count() : Live.Count() - 1);

        public override void TransformBy(Matrix3d transform)
        {
            foreach (var v in vertices) v.TransformBy(transform);
        }
    }

    public class Polyline3d : VertexPolyline<PolylineVertex3d>
    {
        public Polyline3d() { }

        public Polyline3d(Poly3dType type, Point3dCollection vertices, bool closed)
        {
            PolyType = type;
            foreach (Point3d p in vertices) Vertices.Add(new PolylineVertex3d(p));
            Closed = closed;
        }

        public Poly3dType PolyType { get; set; }

        internal override List<Seg> Segs()
        {
            var pts = Live.Select(v => v.Position).ToList();
            var list = new List<Seg>();
            if (pts.Count == 1) list.Add(Seg.Line(pts[0], pts[0]));
            int n = pts.Count < 2 ? 0 : Closed ? pts.Count : pts.Count - 1;
            for (int i = 0; i < n; i++) list.Add(Seg.Line(pts[i], pts[(i + 1) % pts.Count]));
            return list;
        }

        internal override Curve Part(double from, double to)
        {
            var segs = SegsBetween(from, to);
            var pts = new Point3dCollection();
            foreach (var s in segs) pts.Add(s.A);
            if (segs.Count > 0) pts.Add(segs[segs.Count - 1].B);
            var p = new Polyline3d(PolyType, pts, false);
            p.SetPropertiesFrom(this);
            return p;
        }

        public override void ReverseCurve()
        {
            var pts = Live.Select(v => v.Position).Reverse().ToList();
            int i = 0;
            foreach (var v in Live) v.Position = pts[i++];
        }

        /// <summary>Breaks the polyline into lines.</summary>
        public override void Explode(DBObjectCollection entitySet)
        {
            foreach (var s in Segs()) { var l = new Line(s.A, s.B); l.SetPropertiesFrom(this); entitySet.Add(l); }
        }
    }

    public class Polyline2d : VertexPolyline<Vertex2d>
    {
        public double Elevation { get; set; }
        public Vector3d Normal { get; set; } = Vector3d.ZAxis;
        internal override Vector3d PlaneNormal => Normal;

        private Point3d At(Vertex2d v) => new Point3d(v.Position.X, v.Position.Y, Elevation);

        internal override List<Seg> Segs()
        {
            var vs = Live.ToList();
            var list = new List<Seg>();
            if (vs.Count == 1) list.Add(Seg.Line(At(vs[0]), At(vs[0])));
            int n = vs.Count < 2 ? 0 : Closed ? vs.Count : vs.Count - 1;
            for (int i = 0; i < n; i++) list.Add(Seg.Bulge(At(vs[i]), At(vs[(i + 1) % vs.Count]), vs[i].Bulge, Normal));
            return list;
        }

        /// <summary>Breaks the polyline into lines and arcs.</summary>
        public override void Explode(DBObjectCollection entitySet)
        {
            foreach (var s in Segs())
            {
                Curve c;
                if (s.IsArc) { var a = new Arc(); a.SetFrom(s); c = a; } else c = new Line(s.A, s.B);
                c.SetPropertiesFrom(this);
                entitySet.Add(c);
            }
        }
    }

    /// <summary>A curve measured along a chain of chords through points of its own formula.</summary>
    public abstract class SampledCurve : Curve
    {
        /// <summary>The formula's parameter range and point.</summary>
        internal abstract double T0 { get; }
        internal abstract double T1 { get; }
        internal abstract Point3d Eval(double t);
        internal virtual int Steps => 256;

        internal override List<Seg> Segs()
        {
            var list = new List<Seg>();
            var prev = Eval(T0);
            for (int i = 1; i <= Steps; i++) { var p = Eval(T0 + (T1 - T0) * i / Steps); list.Add(Seg.Line(prev, p)); prev = p; }
            return list;
        }

        internal override double ParamOf(int i, double f) => T0 + (T1 - T0) * (i + f) / Steps;
        internal override void SegOf(double param, out int i, out double f)
        {
            double k = (param - T0) / (T1 - T0) * Steps;
            i = Math.Max(0, Math.Min(Steps - 1, (int)Math.Floor(k)));
            f = k - i;
        }

        /// <summary>The chain of chords as a polyline.</summary>
        public Polyline ToPolyline()
        {
            var p = new Polyline();
            p.SetFrom(Segs(), false);
            p.SetPropertiesFrom(this);
            return p;
        }
    }

    /// <summary>An ellipse or elliptical arc: centre, major axis (its length the major radius),
    /// radius ratio; angles measured from the major axis.</summary>
    public class Ellipse : SampledCurve
    {
        public Ellipse(Point3d center, Vector3d unitNormal, Vector3d majorAxis, double radiusRatio, double startAngle, double endAngle)
        {
            Set(center, unitNormal, majorAxis, radiusRatio, startAngle, endAngle);
        }

        public void Set(Point3d center, Vector3d unitNormal, Vector3d majorAxis, double radiusRatio, double startAngle, double endAngle)
        {
            Center = center; Normal = unitNormal; MajorAxis = majorAxis; RadiusRatio = radiusRatio;
            StartAngle = startAngle; EndAngle = endAngle;
        }

        public Point3d Center { get; set; }
        public Vector3d Normal { get; set; } = Vector3d.ZAxis;
        public Vector3d MajorAxis { get; set; } = Vector3d.XAxis;
        public double RadiusRatio { get; set; } = 1;
        public double StartAngle { get; set; }
        public double EndAngle { get; set; } = 2 * Math.PI;
        public Vector3d MinorAxis => Normal.GetNormal().CrossProduct(MajorAxis) * RadiusRatio;
        public double MajorRadius => MajorAxis.Length;
        public double MinorRadius => MajorAxis.Length * RadiusRatio;
        internal override Vector3d PlaneNormal => Normal;
        internal override bool ClosedCurve => Math.Abs(EndAngle - StartAngle) >= 2 * Math.PI - 1e-12;

        /// <summary>The formula's parameter of an angle from the major axis.</summary>
        public double GetParameterAtAngle(double angle)
        {
            double t = Math.Atan2(Math.Sin(angle) * MajorRadius, Math.Cos(angle) * MinorRadius);
            while (t < angle - Math.PI) t += 2 * Math.PI;
            while (t > angle + Math.PI) t -= 2 * Math.PI;
            return t;
        }

        internal override double T0 => GetParameterAtAngle(StartAngle);
        internal override double T1 { get { double t = GetParameterAtAngle(EndAngle); return t <= T0 ? t + 2 * Math.PI : t; } }
        internal override Point3d Eval(double t) => Center + MajorAxis * Math.Cos(t) + MinorAxis * Math.Sin(t);

        public override void TransformBy(Matrix3d transform)
        {
            var minor = MinorAxis.TransformBy(transform);
            Center = Center.TransformBy(transform);
            MajorAxis = MajorAxis.TransformBy(transform);
            Normal = MajorAxis.CrossProduct(minor).GetNormal();
        }
    }

    /// <summary>A spline through fit points (a centripetal Catmull-Rom curve through each) or a
    /// NURBS curve from control points, knots and weights.</summary>
    public class Spline : SampledCurve
    {
        private List<Point3d> fit = new List<Point3d>();
        private List<Point3d> control = new List<Point3d>();
        private List<double> knots = new List<double>();
        private List<double> weights = new List<double>();

        public Spline(int degree, bool rational, bool closed, bool periodic, Point3dCollection controlPoints, DoubleCollection knots, DoubleCollection weights, double controlPointTolerance, double knotTolerance)
        {
            Degree = degree;
            foreach (Point3d p in controlPoints) control.Add(p);
            foreach (double k in knots) this.knots.Add(k);
            if (weights != null) foreach (double w in weights) this.weights.Add(w);
        }

        internal override void CopyLists()
        {
            fit = new List<Point3d>(fit); control = new List<Point3d>(control);
            knots = new List<double>(knots); weights = new List<double>(weights);
        }

        public int Degree { get; private set; }
        public int NumFitPoints => fit.Count;
        public bool HasFitData => fit.Count > 0;
        public Point3d GetFitPointAt(int index) => fit[index];
        public void SetFitPointAt(int index, Point3d point) => fit[index] = point;

        internal override double T0 => HasFitData ? 0 : knots[Degree];
        internal override double T1 => HasFitData ? Math.Max(1, fit.Count - 1) : knots[knots.Count - 1 - Degree];
        internal override int Steps => HasFitData ? 16 * Math.Max(1, fit.Count - 1) : 256;

        internal override Point3d Eval(double t) => HasFitData ? EvalFit(t) : EvalNurbs(t);

        private Point3d EvalFit(double t)
        {
            if (fit.Count == 1) return fit[0];
            int i = Math.Max(0, Math.Min(fit.Count - 2, (int)Math.Floor(t)));
            double u = t - i;
            var p1 = fit[i]; var p2 = fit[i + 1];
            var p0 = i > 0 ? fit[i - 1] : p1 + (p1 - p2);
            var p3 = i + 2 < fit.Count ? fit[i + 2] : p2 + (p2 - p1);
            // Centripetal Catmull-Rom between p1 and p2.
            double Knot(double k, Point3d a, Point3d b) => k + Math.Max(1e-12, Math.Sqrt(a.DistanceTo(b)));
            double t0 = 0, t1 = Knot(t0, p0, p1), t2 = Knot(t1, p1, p2), t3 = Knot(t2, p2, p3);
            double tt = t1 + (t2 - t1) * u;
            Vector3d L(Point3d a, Point3d b, double ta, double tb) => (a - Point3d.Origin) * ((tb - tt) / (tb - ta)) + (b - Point3d.Origin) * ((tt - ta) / (tb - ta));
            var a1 = L(p0, p1, t0, t1); var a2 = L(p1, p2, t1, t2); var a3 = L(p2, p3, t2, t3);
            var b1 = a1 * ((t2 - tt) / (t2 - t0)) + a2 * ((tt - t0) / (t2 - t0));
            var b2 = a2 * ((t3 - tt) / (t3 - t1)) + a3 * ((tt - t1) / (t3 - t1));
            var c = b1 * ((t2 - tt) / (t2 - t1)) + b2 * ((tt - t1) / (t2 - t1));
            return Point3d.Origin + c;
        }

        /// <summary>De Boor's algorithm on homogeneous control points.</summary>
        private Point3d EvalNurbs(double t)
        {
            int p = Degree, n = control.Count;
            int k = p;
            while (k < n - 1 && t >= knots[k + 1]) k++;
            var d = new double[p + 1][];
            for (int j = 0; j <= p; j++)
            {
                var c = control[k - p + j]; double w = weights.Count == n ? weights[k - p + j] : 1;
                d[j] = new[] { c.X * w, c.Y * w, c.Z * w, w };
            }
            for (int r = 1; r <= p; r++)
                for (int j = p; j >= r; j--)
                {
                    double den = knots[j + 1 + k - r] - knots[j + k - p];
                    double a = den == 0 ? 0 : (t - knots[j + k - p]) / den;
                    for (int q = 0; q < 4; q++) d[j][q] = (1 - a) * d[j - 1][q] + a * d[j][q];
                }
            return new Point3d(d[p][0] / d[p][3], d[p][1] / d[p][3], d[p][2] / d[p][3]);
        }

        public override void TransformBy(Matrix3d transform)
        {
            for (int i = 0; i < fit.Count; i++) fit[i] = fit[i].TransformBy(transform);
            for (int i = 0; i < control.Count; i++) control[i] = control[i].TransformBy(transform);
        }
    }

    /// <summary>A mesh of vertices and faces (each face up to four 1-based vertex indices,
    /// negative for an edge that doesn't show); enumerates the vertices' then the faces' ids.</summary>
    public class PolyFaceMesh : Entity, IEnumerable
    {
        private List<Entity> items = new List<Entity>();
        internal override void CopyLists() { items = new List<Entity>(items); }

        internal override void AddSubObjects() { foreach (var e in items) if (e.Database == null) Database.AddObject(e, ObjectId); }
        internal override void DetachSubObjects() { items = items.Select(e => (Entity)e.Clone()).ToList(); }
        internal override void DropChild(ObjectId id) => items.Remove(id.Obj as Entity);

        public IEnumerator GetEnumerator() => items.Where(e => !e.IsErased).Select(e => e.ObjectId).ToList().GetEnumerator();

        public override Extents3d GeometricExtents
        {
            get
            {
                var v = items.OfType<PolyFaceMeshVertex>().ToList();
                if (v.Count == 0) throw Err.Status("InvalidExtents");
                var e = new Extents3d(v[0].Position, v[0].Position);
                foreach (var x in v) e.AddPoint(x.Position);
                return e;
            }
        }

        public override void TransformBy(Matrix3d transform) { foreach (var v in items.OfType<PolyFaceMeshVertex>()) v.TransformBy(transform); }

        /// <summary>Breaks the mesh into 3D faces.</summary>
        public override void Explode(DBObjectCollection entitySet)
        {
            var v = items.OfType<PolyFaceMeshVertex>().Select(x => x.Position).ToList();
            foreach (var f in items.OfType<FaceRecord>())
            {
                var idx = Enumerable.Range(0, 4).Select(i => (int)f.GetVertexAt((short)i)).ToArray();
                Point3d P(int i) => v[Math.Abs(idx[i] != 0 ? idx[i] : idx[2]) - 1];
                var face = new Face(P(0), P(1), P(2), P(3), idx[0] > 0, idx[1] > 0, idx[2] > 0, idx[3] > 0);
                face.SetPropertiesFrom(this);
                entitySet.Add(face);
            }
        }
    }

    public class PolyFaceMeshVertex : Entity
    {
        public Point3d Position { get; set; }
        public override Extents3d GeometricExtents => new Extents3d(Position, Position);
        public override void TransformBy(Matrix3d transform) { Position = Position.TransformBy(transform); }
    }

    public class FaceRecord : Entity
    {
        private short[] index = new short[4];
        internal override void CopyLists() { index = (short[])index.Clone(); }
        public short GetVertexAt(short faceIndex) => index[faceIndex];
        internal override bool HasExtents => false;
    }

    /// <summary>A surface entity; the stand-in keeps only the entity's common properties.</summary>
    public class Surface : Entity
    {
        internal override bool HasExtents => false;

        /// <summary>Not done by the stand-in: it keeps no surface geometry.</summary>
        public Surface JointSurface(Surface other) => throw Err.Status(ErrorStatus.NotImplementedYet);
    }
}
