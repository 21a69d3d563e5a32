// Stand-in for the CAD host's API (Teigha.Geometry): plane curves (line segments, circular and
// elliptical arcs, spline data).
using System;
using System.Collections.Generic;
using Teigha.Runtime;

namespace Teigha.Geometry
{
    public abstract class Entity2d : DisposableWrapper
    {
    }

    public abstract class Curve2d : Entity2d
    {
    }

    /// <summary>A straight segment.</summary>
    public class LineSegment2d : Curve2d
    {
        private readonly Point2d start, end;

        public LineSegment2d(Point2d start, Point2d end) { this.start = start; this.end = end; }

        public Point2d StartPoint => start;
        public Point2d EndPoint => end;
        public double Length => start.GetDistanceTo(end);
        public Vector2d Direction => (end - start).GetNormal();

        /// <summary>Whether both segments lie on one straight line.</summary>
        public bool IsColinearTo(LineSegment2d other)
        {
            double tol = Tolerance.Global.EqualPoint;
            Vector2d u = Direction;
            if (u.Length == 0) return false;
            return Math.Abs(u.CrossProduct(other.start - start)) <= tol && Math.Abs(u.CrossProduct(other.end - start)) <= tol;
        }

        /// <summary>The crossing point of the two segments, or null when they do not meet (parallel ones included).</summary>
        public Point2d[] IntersectWith(LineSegment2d other)
        {
            Tolerance tol = Tolerance.Global;
            Vector2d d1 = end - start, d2 = other.end - other.start;
            double den = d1.CrossProduct(d2);
            if (Math.Abs(den) <= tol.EqualVector * d1.Length * d2.Length) return null;
            Vector2d w = other.start - start;
            double t = w.CrossProduct(d2) / den, u = w.CrossProduct(d1) / den;
            double et = tol.EqualPoint / d1.Length, eu = tol.EqualPoint / d2.Length;
            if (t < -et || t > 1 + et || u < -eu || u > 1 + eu) return null;
            return new[] { start + d1 * t };
        }
    }

    /// <summary>
    /// A circular arc. Its angles (and parameters) are measured from ReferenceVector (the X axis for
    /// arcs made from points), counter-clockwise for an arc that runs counter-clockwise and clockwise
    /// for one that runs clockwise, so the arc always goes from StartAngle up to EndAngle.
    /// </summary>
    public class CircularArc2d : Curve2d
    {
        /// <summary>The arc from startPoint through pointOnArc to endPoint.</summary>
        public CircularArc2d(Point2d startPoint, Point2d pointOnArc, Point2d endPoint)
        {
            double cross = (pointOnArc - startPoint).CrossProduct(endPoint - pointOnArc);
            if (Math.Abs(cross) < 1e-15) throw new Runtime.Exception(ErrorStatus.InvalidInput);
            Center = Circumcenter(startPoint, pointOnArc, endPoint);
            Radius = Center.GetDistanceTo(startPoint);
            IsClockWise = cross < 0;
            SetAngles(startPoint, endPoint);
        }

        /// <summary>The arc from startPoint to endPoint whose included angle is 4 atan(|bulge|),
        /// running clockwise when isClockWise is set.</summary>
        public CircularArc2d(Point2d startPoint, Point2d endPoint, double bulge, bool isClockWise)
        {
            double sweep = 4 * Math.Atan(Math.Abs(bulge));
            double chord = startPoint.GetDistanceTo(endPoint);
            if (sweep == 0 || chord == 0) throw new Runtime.Exception(ErrorStatus.InvalidInput);
            Radius = chord / (2 * Math.Sin(sweep / 2));
            // From the chord midpoint the centre lies to the left of the chord for a counter-clockwise
            // arc of less than a half turn, at distance r cos(sweep/2).
            Vector2d along = (endPoint - startPoint) / chord;
            Vector2d left = new Vector2d(-along.Y, along.X);
            double h = Radius * Math.Cos(sweep / 2);
            Center = startPoint.GetMidPointTo(endPoint) + (isClockWise ? left.Negate() : left) * h;
            IsClockWise = isClockWise;
            SetAngles(startPoint, endPoint);
        }

        public Point2d Center { get; }
        public double Radius { get; }
        public double StartAngle { get; private set; }
        public double EndAngle { get; private set; }
        public Vector2d ReferenceVector { get; private set; }
        public bool IsClockWise { get; }

        public Point2d StartPoint => EvaluatePoint(StartAngle);
        public Point2d EndPoint => EvaluatePoint(EndAngle);

        internal static Point2d Circumcenter(Point2d a, Point2d b, Point2d c)
        {
            double d = 2 * (a.X * (b.Y - c.Y) + b.X * (c.Y - a.Y) + c.X * (a.Y - b.Y));
            double a2 = a.X * a.X + a.Y * a.Y, b2 = b.X * b.X + b.Y * b.Y, c2 = c.X * c.X + c.Y * c.Y;
            return new Point2d((a2 * (b.Y - c.Y) + b2 * (c.Y - a.Y) + c2 * (a.Y - b.Y)) / d,
                               (a2 * (c.X - b.X) + b2 * (a.X - c.X) + c2 * (b.X - a.X)) / d);
        }

        /// <summary>Measures the angles from the X axis: the start's angle, and the end's one turn
        /// on at most, so that the sweep is EndAngle - StartAngle.</summary>
        private void SetAngles(Point2d startPoint, Point2d endPoint)
        {
            ReferenceVector = Vector2d.XAxis;
            StartAngle = AngleOf(startPoint);
            double sweep = AngleOf(endPoint) - StartAngle;
            if (sweep <= 0) sweep += 2 * Math.PI;
            EndAngle = StartAngle + sweep;
        }

        /// <summary>The angle of the point about the centre, in the arc's own sense, 0 to 2 pi.</summary>
        private double AngleOf(Point2d p)
        {
            Vector2d v = p - Center;
            double a = Math.Atan2(ReferenceVector.CrossProduct(v), ReferenceVector.DotProduct(v));
            if (IsClockWise) a = -a;
            return a < 0 ? a + 2 * Math.PI : a;
        }

        public Point2d EvaluatePoint(double t) => Center + ReferenceVector.RotateBy(IsClockWise ? -t : t) * Radius;

        /// <summary>The parameter of the point, taken in StartAngle .. StartAngle + 2 pi.</summary>
        public double GetParameterOf(Point2d point)
        {
            double a = AngleOf(point);
            double d = a - (StartAngle - Math.Floor(StartAngle / (2 * Math.PI)) * 2 * Math.PI);
            if (d < 0) d += 2 * Math.PI;
            // A point a rounding error short of the start is the start itself.
            if (2 * Math.PI - d < 1e-9) d = 0;
            return StartAngle + d;
        }

        public double GetLength(double fromParameter, double toParameter) => Math.Abs(toParameter - fromParameter) * Radius;

        /// <summary>The area between the arc and its chord.</summary>
        public double GetArea()
        {
            double sweep = EndAngle - StartAngle;
            return Radius * Radius * (sweep - Math.Sin(sweep)) / 2;
        }
    }

    /// <summary>An elliptical arc as a hatch loop holds it; its angles follow the CircularArc2d rule.</summary>
    public class EllipticalArc2d : Curve2d
    {
        public Point2d Center { get; }
        public Vector2d MajorAxis { get; }
        public Vector2d MinorAxis { get; }
        public double MajorRadius { get; }
        public double MinorRadius { get; }
        public double StartAngle { get; }
        public double EndAngle { get; }
        /// <summary>The arc runs clockwise when its minor axis lies clockwise of its major axis.</summary>
        public bool IsClockWise => MajorAxis.CrossProduct(MinorAxis) < 0;
    }

    /// <summary>A plane spline as a hatch loop holds it: its degree, control points, knots and weights.</summary>
    public class NurbCurve2d : Curve2d
    {
        private readonly Point2d[] controlPoints;
        private readonly double[] knots;
        private readonly double[] weights;

        public int Degree { get; }
        public int NumControlPoints => controlPoints.Length;
        public int NumKnots => knots.Length;
        public int NumWeights => weights.Length;
        public Point2d ControlPointAt(int i) => controlPoints[i];
        public double KnotAt(int i) => knots[i];
        public double WeightAt(int i) => weights[i];

        /// <summary>Rational when a weight differs from 1.</summary>
        public bool IsRational => Array.Exists(weights, w => w != 1.0);
        /// <summary>Closed when the curve ends where it starts: a clamped spline ends on its last control point.</summary>
        public bool IsClosed() => controlPoints.Length > 1 && controlPoints[0].IsEqualTo(controlPoints[controlPoints.Length - 1]);
    }
}
