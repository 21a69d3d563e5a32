// Stand-in for the CAD host's API (Teigha.Geometry): space curves (line segments and circular arcs).
using System;
using System.Collections.Generic;
using Teigha.Runtime;

namespace Teigha.Geometry
{
    public abstract class Entity3d : DisposableWrapper
    {
    }

    public abstract class Curve3d : Entity3d
    {
    }

    /// <summary>A straight segment.</summary>
    public class LineSegment3d : Curve3d
    {
        public LineSegment3d(Point3d start, Point3d end) { StartPoint = start; EndPoint = end; }

        public Point3d StartPoint { get; }
        public Point3d EndPoint { get; }
        public double Length => StartPoint.DistanceTo(EndPoint);
    }

    /// <summary>
    /// A circular arc in space: it runs counter-clockwise about Normal from StartAngle to EndAngle,
    /// both measured from ReferenceVector.
    /// </summary>
    public class CircularArc3d : Curve3d
    {
        /// <summary>The whole circle; its reference vector follows the arbitrary-axis rule.</summary>
        public CircularArc3d(Point3d center, Vector3d normal, double radius)
            : this(center, normal, Plane.ArbitraryXAxis(normal), radius, 0, 2 * Math.PI) { }

        public CircularArc3d(Point3d center, Vector3d normal, Vector3d referenceVector, double radius, double startAngle, double endAngle)
        {
            Center = center;
            Normal = normal.GetNormal();
            ReferenceVector = referenceVector.GetNormal();
            Radius = radius;
            StartAngle = startAngle;
            EndAngle = endAngle;
        }

        /// <summary>The arc from startPoint through pointOnArc to endPoint; the normal is set so that
        /// it runs counter-clockwise, and the reference vector follows the arbitrary-axis rule.</summary>
        public CircularArc3d(Point3d startPoint, Point3d pointOnArc, Point3d endPoint)
        {
            Vector3d n = (pointOnArc - startPoint).CrossProduct(endPoint - pointOnArc);
            if (n.Length < 1e-15) throw new Runtime.Exception(ErrorStatus.InvalidInput);
            Normal = n.GetNormal();
            var plane = new Plane(startPoint, Normal);
            Point2d c = CircularArc2d.Circumcenter(Point2d.Origin, pointOnArc.Convert2d(plane), endPoint.Convert2d(plane));
            Center = plane.EvaluatePoint(c);
            Radius = Center.DistanceTo(startPoint);
            ReferenceVector = Plane.ArbitraryXAxis(Normal);
            StartAngle = AngleOf(startPoint);
            double sweep = AngleOf(endPoint) - StartAngle;
            if (sweep <= 0) sweep += 2 * Math.PI;
            EndAngle = StartAngle + sweep;
        }

        public Point3d Center { get; }
        public Vector3d Normal { get; }
        public Vector3d ReferenceVector { get; }
        public double Radius { get; }
        public double StartAngle { get; }
        public double EndAngle { get; }

        public Point3d StartPoint => EvaluatePoint(StartAngle);
        public Point3d EndPoint => EvaluatePoint(EndAngle);

        public Plane GetPlane() => new Plane(Center, Normal);

        private double AngleOf(Point3d p)
        {
            Vector3d v = p - Center;
            Vector3d y = Normal.CrossProduct(ReferenceVector);
            double a = Math.Atan2(v.DotProduct(y), v.DotProduct(ReferenceVector));
            return a < 0 ? a + 2 * Math.PI : a;
        }

        public Point3d EvaluatePoint(double t) =>
            Center + (ReferenceVector * Math.Cos(t) + Normal.CrossProduct(ReferenceVector) * Math.Sin(t)) * Radius;

        /// <summary>The parameter (angle) of the point, taken in StartAngle .. StartAngle + 2 pi.</summary>
        public double GetParameterOf(Point3d point)
        {
            double a = AngleOf(point);
            double d = a - (StartAngle - Math.Floor(StartAngle / (2 * Math.PI)) * 2 * Math.PI);
            if (d < 0) d += 2 * Math.PI;
            // A point a rounding error short of the start is the start itself.
            if (2 * Math.PI - d < 1e-9) d = 0;
            return StartAngle + d;
        }

        /// <summary>The distance from the point to the nearest point of the arc.</summary>
        public double GetDistanceTo(Point3d point)
        {
            Vector3d v = point - Center;
            Vector3d inPlane = v - Normal * v.DotProduct(Normal);
            // A point on the axis is equally far from every point of the circle.
            if (inPlane.Length == 0) return Math.Sqrt(v.LengthSqrd + Radius * Radius);
            Point3d onCircle = Center + inPlane.GetNormal() * Radius;
            if (WithinAngles(onCircle)) return point.DistanceTo(onCircle);
            return Math.Min(point.DistanceTo(StartPoint), point.DistanceTo(EndPoint));
        }

        private bool WithinAngles(Point3d p)
        {
            double t = GetParameterOf(p), e = 1e-9;
            return t <= EndAngle + e || t - 2 * Math.PI >= StartAngle - e;
        }

        /// <summary>The points where the two arcs meet, or null when they do not.</summary>
        public Point3d[] IntersectWith(CircularArc3d other)
        {
            var found = new List<Point3d>();
            var plane = GetPlane();
            double tol = 1e-9 * Math.Max(1, Math.Max(Radius, other.Radius));
            if (Normal.IsParallelTo(other.Normal) && plane.DistanceTo(other.Center) <= tol)
            {
                // Two circles in one plane: the common chord lies at distance a from this centre.
                Vector3d d = other.Center - Center;
                double dist = d.Length;
                if (dist == 0 || dist > Radius + other.Radius + tol || dist < Math.Abs(Radius - other.Radius) - tol) return null;
                double a = (Radius * Radius - other.Radius * other.Radius + dist * dist) / (2 * dist);
                double h = Math.Sqrt(Math.Max(0, Radius * Radius - a * a));
                Vector3d u = d / dist, side = Normal.CrossProduct(u);
                Point3d m = Center + u * a;
                foreach (Point3d p in h <= tol ? new[] { m } : new[] { m + side * h, m - side * h })
                    if (WithinAngles(p) && other.WithinAngles(p)) found.Add(p);
            }
            else
            {
                // Circles in different planes meet only where this one crosses the other's plane.
                var otherPlane = other.GetPlane();
                Vector3d y = Normal.CrossProduct(ReferenceVector);
                double k = (otherPlane.PointOnPlane - Center).DotProduct(otherPlane.Normal);
                double cx = ReferenceVector.DotProduct(otherPlane.Normal) * Radius, cy = y.DotProduct(otherPlane.Normal) * Radius;
                double r = Math.Sqrt(cx * cx + cy * cy);
                if (r == 0 || Math.Abs(k) > r) return null;
                double phi = Math.Atan2(cy, cx), delta = Math.Acos(k / r);
                foreach (double t in new[] { phi + delta, phi - delta })
                {
                    Point3d p = EvaluatePoint(t);
                    if (Math.Abs(p.DistanceTo(other.Center) - other.Radius) <= tol && WithinAngles(p) && other.WithinAngles(p)) found.Add(p);
                }
            }
            return found.Count == 0 ? null : found.ToArray();
        }
    }
}
