// Stand-in for the CAD host's API (Teigha.Geometry): a point in the plane.
using System;
using System.Globalization;

namespace Teigha.Geometry
{
    public struct Point2d : IEquatable<Point2d>
    {
        public Point2d(double x, double y) { X = x; Y = y; }

        public double X { get; }
        public double Y { get; }

        public static Point2d Origin => new Point2d(0, 0);

        public double GetDistanceTo(Point2d p) => (p - this).Length;
        public Vector2d GetVectorTo(Point2d p) => p - this;
        public Point2d GetMidPointTo(Point2d p) => new Point2d((X + p.X) / 2, (Y + p.Y) / 2);
        public Point2d Add(Vector2d v) => this + v;

        public bool IsEqualTo(Point2d p) => IsEqualTo(p, Tolerance.Global);
        public bool IsEqualTo(Point2d p, Tolerance tol) => GetDistanceTo(p) <= tol.EqualPoint;

        public static Point2d operator +(Point2d p, Vector2d v) => new Point2d(p.X + v.X, p.Y + v.Y);
        public static Point2d operator -(Point2d p, Vector2d v) => new Point2d(p.X - v.X, p.Y - v.Y);
        public static Vector2d operator -(Point2d a, Point2d b) => new Vector2d(a.X - b.X, a.Y - b.Y);

        public bool Equals(Point2d p) => X == p.X && Y == p.Y;
        public override bool Equals(object obj) => obj is Point2d p && Equals(p);
        // Adding 0.0 turns -0.0 into 0.0, which == counts as equal.
        public override int GetHashCode() => (X + 0.0).GetHashCode() ^ ((Y + 0.0).GetHashCode() * 397);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0},{1})", X, Y);
    }
}
