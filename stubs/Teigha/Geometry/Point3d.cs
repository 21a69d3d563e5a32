// Stand-in for the CAD host's API (Teigha.Geometry): a point in space.
using System;
using System.Globalization;

namespace Teigha.Geometry
{
    public struct Point3d : IEquatable<Point3d>
    {
        public Point3d(double x, double y, double z) { X = x; Y = y; Z = z; }
        public Point3d(double[] xyz) : this(xyz[0], xyz[1], xyz.Length > 2 ? xyz[2] : 0.0) { }

        public double X { get; }
        public double Y { get; }
        public double Z { get; }

        public double this[int i] => i == 0 ? X : i == 1 ? Y : Z;

        public static Point3d Origin => new Point3d(0, 0, 0);

        public double DistanceTo(Point3d p) => (p - this).Length;
        public Vector3d GetVectorTo(Point3d p) => p - this;
        public Vector3d GetAsVector() => new Vector3d(X, Y, Z);
        public Point3d Add(Vector3d v) => this + v;
        public Point3d Subtract(Vector3d v) => this - v;
        public Point3d MultiplyBy(double f) => new Point3d(X * f, Y * f, Z * f);
        public Point3d DivideBy(double f) => new Point3d(X / f, Y / f, Z / f);
        public Point3d TransformBy(Matrix3d m) => m * this;
        public Point3d RotateBy(double angle, Vector3d axis, Point3d center) => Matrix3d.Rotation(angle, axis, center) * this;
        public Point3d ScaleBy(double factor, Point3d center) => center + (this - center) * factor;
        public double[] ToArray() => new[] { X, Y, Z };

        /// <summary>The point in the plane's own coordinates after projecting it onto the plane.</summary>
        public Point2d Convert2d(Plane plane)
        {
            Vector3d d = this - plane.PointOnPlane;
            return new Point2d(d.DotProduct(plane.UAxis), d.DotProduct(plane.VAxis));
        }

        /// <summary>The foot of the perpendicular from the point to the plane.</summary>
        public Point3d OrthoProject(Plane plane)
        {
            Vector3d n = plane.Normal;
            return this - n * (this - plane.PointOnPlane).DotProduct(n);
        }

        /// <summary>The point moved along direction until it meets the plane.</summary>
        public Point3d Project(Plane plane, Vector3d direction)
        {
            Vector3d n = plane.Normal;
            double d = direction.DotProduct(n);
            if (Math.Abs(d) < 1e-15) throw new Runtime.Exception(Runtime.ErrorStatus.InvalidInput);
            return this + direction * ((plane.PointOnPlane - this).DotProduct(n) / d);
        }

        public bool IsEqualTo(Point3d p) => IsEqualTo(p, Tolerance.Global);
        public bool IsEqualTo(Point3d p, Tolerance tol) => DistanceTo(p) <= tol.EqualPoint;

        public static Point3d operator +(Point3d p, Vector3d v) => new Point3d(p.X + v.X, p.Y + v.Y, p.Z + v.Z);
        public static Point3d operator -(Point3d p, Vector3d v) => new Point3d(p.X - v.X, p.Y - v.Y, p.Z - v.Z);
        public static Vector3d operator -(Point3d a, Point3d b) => new Vector3d(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        public static Point3d operator *(Point3d p, double f) => p.MultiplyBy(f);
        public static Point3d operator *(double f, Point3d p) => p.MultiplyBy(f);
        public static Point3d operator /(Point3d p, double f) => p.DivideBy(f);
        public static bool operator ==(Point3d a, Point3d b) => a.Equals(b);
        public static bool operator !=(Point3d a, Point3d b) => !a.Equals(b);

        public bool Equals(Point3d p) => X == p.X && Y == p.Y && Z == p.Z;
        public override bool Equals(object obj) => obj is Point3d p && Equals(p);
        public override int GetHashCode() => X.GetHashCode() ^ (Y.GetHashCode() * 397) ^ (Z.GetHashCode() * 7919);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0},{1},{2})", X, Y, Z);
    }
}
