// Stand-in for the CAD host's API (Teigha.Geometry): a vector in space.
using System;
using System.Globalization;

namespace Teigha.Geometry
{
    public struct Vector3d : IEquatable<Vector3d>
    {
        public Vector3d(double x, double y, double z) { X = x; Y = y; Z = z; }

        public double X { get; }
        public double Y { get; }
        public double Z { get; }

        public static Vector3d XAxis => new Vector3d(1, 0, 0);
        public static Vector3d YAxis => new Vector3d(0, 1, 0);
        public static Vector3d ZAxis => new Vector3d(0, 0, 1);

        public double Length => Math.Sqrt(LengthSqrd);
        public double LengthSqrd => X * X + Y * Y + Z * Z;

        public double DotProduct(Vector3d v) => X * v.X + Y * v.Y + Z * v.Z;
        public Vector3d CrossProduct(Vector3d v) => new Vector3d(Y * v.Z - Z * v.Y, Z * v.X - X * v.Z, X * v.Y - Y * v.X);
        public Vector3d Negate() => new Vector3d(-X, -Y, -Z);
        public Vector3d MultiplyBy(double f) => this * f;
        public Vector3d TransformBy(Matrix3d m) => m * this;

        /// <summary>The unit vector of the same direction; a zero vector stays zero.</summary>
        public Vector3d GetNormal()
        {
            double l = Length;
            return l == 0 ? this : this / l;
        }

        /// <summary>A vector at right angles to this one (the arbitrary-axis choice).</summary>
        public Vector3d GetPerpendicularVector() => Plane.ArbitraryXAxis(GetNormal()) * Length;

        /// <summary>The angle between the two vectors, from 0 to pi.</summary>
        public double GetAngleTo(Vector3d v)
        {
            double l = Length * v.Length;
            if (l == 0) return 0;
            return Math.Atan2(CrossProduct(v).Length, DotProduct(v));
        }

        /// <summary>The angle from this vector to v turning counter-clockwise about reference, 0 to 2 pi.</summary>
        public double GetAngleTo(Vector3d v, Vector3d reference)
        {
            Vector3d c = CrossProduct(v);
            double a = Math.Atan2(c.Length, DotProduct(v));
            if (c.DotProduct(reference) < 0) a = 2 * Math.PI - a;
            return a >= 2 * Math.PI ? 0 : a;
        }

        /// <summary>The angle of the vector projected onto the plane, from the plane's U axis, 0 to 2 pi.</summary>
        public double AngleOnPlane(Plane plane)
        {
            double a = Math.Atan2(DotProduct(plane.VAxis), DotProduct(plane.UAxis));
            return a < 0 ? a + 2 * Math.PI : a;
        }

        public bool IsParallelTo(Vector3d v) => IsParallelTo(v, Tolerance.Global);
        public bool IsParallelTo(Vector3d v, Tolerance tol) => GetNormal().CrossProduct(v.GetNormal()).Length <= tol.EqualVector;

        public static Vector3d operator +(Vector3d a, Vector3d b) => new Vector3d(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        public static Vector3d operator -(Vector3d a, Vector3d b) => new Vector3d(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        public static Vector3d operator -(Vector3d v) => v.Negate();
        public static Vector3d operator *(Vector3d v, double f) => new Vector3d(v.X * f, v.Y * f, v.Z * f);
        public static Vector3d operator *(double f, Vector3d v) => v * f;
        public static Vector3d operator /(Vector3d v, double f) => new Vector3d(v.X / f, v.Y / f, v.Z / f);
        public static bool operator ==(Vector3d a, Vector3d b) => a.Equals(b);
        public static bool operator !=(Vector3d a, Vector3d b) => !a.Equals(b);

        public bool Equals(Vector3d v) => X == v.X && Y == v.Y && Z == v.Z;
        public override bool Equals(object obj) => obj is Vector3d v && Equals(v);
        // Adding 0.0 turns -0.0 into 0.0, which == counts as equal.
        public override int GetHashCode() => (X + 0.0).GetHashCode() ^ ((Y + 0.0).GetHashCode() * 397) ^ ((Z + 0.0).GetHashCode() * 7919);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0},{1},{2})", X, Y, Z);
    }
}
