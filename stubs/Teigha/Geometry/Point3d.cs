// Stand-in for the CAD host's API (Teigha.Geometry): a point in space.
using System;
using System.Globalization;

namespace Teigha.Geometry
{
    public struct Point3d : IEquatable<Point3d>
    {
        public Point3d(double x, double y, double z) { X = x; Y = y; Z = z; }

        public double X { get; private set; }
        public double Y { get; private set; }
        public double Z { get; private set; }

        public void Set(double x, double y, double z) { X = x; Y = y; Z = z; }

        public double this[int i] => i == 0 ? X : i == 1 ? Y : Z;

        public static Point3d Origin => new Point3d(0, 0, 0);

        public double DistanceTo(Point3d p) => (p - this).Length;
        public double GetDistanceTo(Point3d p) => DistanceTo(p);
        public Vector3d GetVectorTo(Point3d point) => point - this;
        public Vector3d GetAsVector() => new Vector3d(X, Y, Z);
        public Point3d Add(Vector3d v) => this + v;
        public Point3d DivideBy(double f) => new Point3d(X / f, Y / f, Z / f);
        public Point3d TransformBy(Matrix3d m) => m * this;

        /// <summary>The point in the plane's own coordinates after projecting it onto the plane.</summary>
        public Point2d Convert2d(Plane plane)
        {
            Vector3d d = this - plane.PointOnPlane;
            return new Point2d(d.DotProduct(plane.UAxis), d.DotProduct(plane.VAxis));
        }

        public bool IsEqualTo(Point3d p) => IsEqualTo(p, Tolerance.Global);
        public bool IsEqualTo(Point3d p, Tolerance tol) => DistanceTo(p) <= tol.EqualPoint;

        public static Point3d operator +(Point3d p, Vector3d v) => new Point3d(p.X + v.X, p.Y + v.Y, p.Z + v.Z);
        public static Point3d operator -(Point3d p, Vector3d v) => new Point3d(p.X - v.X, p.Y - v.Y, p.Z - v.Z);
        public static Vector3d operator -(Point3d a, Point3d b) => new Vector3d(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        public static Point3d operator /(Point3d p, double f) => p.DivideBy(f);
        public static bool operator ==(Point3d a, Point3d b) => a.Equals(b);
        public static bool operator !=(Point3d a, Point3d b) => !a.Equals(b);

        public bool Equals(Point3d p) => X == p.X && Y == p.Y && Z == p.Z;
        public override bool Equals(object obj) => obj is Point3d p && Equals(p);
        // Adding 0.0 turns -0.0 into 0.0, which == counts as equal.
        public override int GetHashCode() => (X + 0.0).GetHashCode() ^ ((Y + 0.0).GetHashCode() * 397) ^ ((Z + 0.0).GetHashCode() * 7919);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0},{1},{2})", X, Y, Z);
    
        /// <summary>The point of the plane at those plane coordinates.</summary>
        public Point3d(Plane plane, Point2d point) : this(0, 0, 0)
        {
            this = plane.PointOnPlane + plane.UAxis * point.X + plane.VAxis * point.Y;
        }
    }
}
