// Stand-in for the CAD host's API (Teigha.Geometry): a vector in the plane.
using System;
using System.Globalization;

namespace Teigha.Geometry
{
    public struct Vector2d : IEquatable<Vector2d>
    {
        public Vector2d(double x, double y) { X = x; Y = y; }

        public double X { get; }
        public double Y { get; }

        public static Vector2d XAxis => new Vector2d(1, 0);

        public double Length => Math.Sqrt(LengthSqrd);
        public double LengthSqrd => X * X + Y * Y;

        /// <summary>The direction angle from the X axis, 0 to 2 pi.</summary>
        public double Angle
        {
            get
            {
                double a = Math.Atan2(Y, X);
                return a < 0 ? a + 2 * Math.PI : a;
            }
        }

        public double DotProduct(Vector2d v) => X * v.X + Y * v.Y;
        /// <summary>The z part of the cross product: positive when v lies counter-clockwise of this.</summary>
        public double CrossProduct(Vector2d v) => X * v.Y - Y * v.X;
        public Vector2d Negate() => new Vector2d(-X, -Y);
        public Vector2d GetPerpendicularVector() => new Vector2d(-Y, X);

        /// <summary>The vector turned counter-clockwise by angle.</summary>
        public Vector2d RotateBy(double angle)
        {
            double c = Math.Cos(angle), s = Math.Sin(angle);
            return new Vector2d(X * c - Y * s, X * s + Y * c);
        }

        public Vector2d GetNormal()
        {
            double l = Length;
            return l == 0 ? this : this / l;
        }

        /// <summary>The angle between the two vectors, from 0 to pi.</summary>
        public double GetAngleTo(Vector2d v) => Math.Abs(Math.Atan2(CrossProduct(v), DotProduct(v)));

        public bool IsParallelTo(Vector2d v) => Math.Abs(GetNormal().CrossProduct(v.GetNormal())) <= Tolerance.Global.EqualVector;
        public bool IsEqualTo(Vector2d v) => IsEqualTo(v, Tolerance.Global);
        public bool IsEqualTo(Vector2d v, Tolerance tol) => (this - v).Length <= tol.EqualVector;

        public static Vector2d operator +(Vector2d a, Vector2d b) => new Vector2d(a.X + b.X, a.Y + b.Y);
        public static Vector2d operator -(Vector2d a, Vector2d b) => new Vector2d(a.X - b.X, a.Y - b.Y);
        public static Vector2d operator *(Vector2d v, double f) => new Vector2d(v.X * f, v.Y * f);
        public static Vector2d operator *(double f, Vector2d v) => v * f;
        public static Vector2d operator /(Vector2d v, double f) => new Vector2d(v.X / f, v.Y / f);

        public bool Equals(Vector2d v) => X == v.X && Y == v.Y;
        public override bool Equals(object obj) => obj is Vector2d v && Equals(v);
        // Adding 0.0 turns -0.0 into 0.0, which == counts as equal.
        public override int GetHashCode() => (X + 0.0).GetHashCode() ^ ((Y + 0.0).GetHashCode() * 397);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0},{1})", X, Y);
    }
}
