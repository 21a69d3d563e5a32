// Tests of the geometry that the CAD host stand-in (stubs/Teigha) computes for the plug-in's jobs.
using System;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Xunit;

namespace CYLAVIO.Tests.TeighaGeometry
{
    public class GeometryTests
    {
        private const double Eps = 1e-9;

        private static void Near(Point3d expected, Point3d actual) => Assert.True(expected.DistanceTo(actual) < Eps, $"{expected} != {actual}");

        [Fact]
        public void BulgeArcs()
        {
            // Chord of 10 with the third point 2.5 to its left (bulge 0.5): the arc turns clockwise
            // from (0,0) over (5,2.5) to (10,0), on a circle of centre (5,-3.75) and radius 6.25.
            var cw = new CircularArc2d(new Point2d(0, 0), new Point2d(5, 2.5), new Point2d(10, 0));
            Assert.True(cw.IsClockWise);
            Assert.Equal(5, cw.Center.X, 9);
            Assert.Equal(-3.75, cw.Center.Y, 9);
            Assert.Equal(6.25, cw.Radius, 9);
            double sweep = cw.EndAngle - cw.StartAngle;
            Assert.Equal(0.5, Math.Tan(sweep / 4), 9);
            Assert.True(cw.StartPoint.IsEqualTo(new Point2d(0, 0)) && cw.EndPoint.IsEqualTo(new Point2d(10, 0)));
            Assert.Equal(6.25 * sweep, cw.GetLength(cw.GetParameterOf(cw.StartPoint), cw.GetParameterOf(cw.EndPoint)), 9);
            Assert.Equal(6.25 * 6.25 * (sweep - Math.Sin(sweep)) / 2, cw.GetArea(), 9);

            // The same arc mirrored is counter-clockwise; more than a half turn keeps its full sweep.
            var ccw = new CircularArc2d(new Point2d(0, 0), new Point2d(5, -2.5), new Point2d(10, 0));
            Assert.False(ccw.IsClockWise);
            Assert.Equal(sweep, ccw.EndAngle - ccw.StartAngle, 9);
            var major = new CircularArc2d(new Point2d(1, 0), new Point2d(0, -1), new Point2d(0, 1));
            Assert.True(major.IsClockWise);
            Assert.Equal(1.5 * Math.PI, major.EndAngle - major.StartAngle, 9);

            // From end points and bulge: the same circle as from three points.
            var fromBulge = new CircularArc2d(new Point2d(0, 0), new Point2d(10, 0), -0.5, true);
            Assert.True(fromBulge.Center.IsEqualTo(cw.Center, new Tolerance(Eps, Eps)));
            Assert.True(fromBulge.EndPoint.IsEqualTo(new Point2d(10, 0), new Tolerance(Eps, Eps)));

            // A clockwise arc's angles run clockwise from its reference vector: turned the other way
            // (negated and swapped) and added to the vector's angle they give the counter-clockwise arc.
            double refAngle = cw.ReferenceVector.Angle;
            Point2d startCcw = cw.Center + Vector2d.XAxis.RotateBy(refAngle - cw.EndAngle) * cw.Radius;
            Assert.True(startCcw.IsEqualTo(new Point2d(10, 0), new Tolerance(Eps, Eps)));

            // Three points in space: the arc's angles plus its reference vector's angle on its plane
            // give the angles from the plane's X axis.
            var arc3 = new CircularArc3d(new Point3d(0, 0, 2), new Point3d(5, -2.5, 2), new Point3d(10, 0, 2));
            Assert.Equal(6.25, arc3.Radius, 9);
            var plane = new Plane(arc3.Center, arc3.Normal);
            double a = arc3.ReferenceVector.AngleOnPlane(plane);
            Point3d start = plane.EvaluatePoint(new Point2d(Math.Cos(arc3.StartAngle + a), Math.Sin(arc3.StartAngle + a)) * arc3.Radius);
            Point3d end = plane.EvaluatePoint(new Point2d(Math.Cos(arc3.EndAngle + a), Math.Sin(arc3.EndAngle + a)) * arc3.Radius);
            Near(new Point3d(0, 0, 2), start);
            Near(new Point3d(10, 0, 2), end);
        }

        [Fact]
        public void Transforms()
        {
            var p = new Point3d(2, 1, 5);
            Near(new Point3d(1, 2, 5), p.TransformBy(Matrix3d.Rotation(Math.PI / 2, Vector3d.ZAxis, new Point3d(1, 1, 0))));
            Near(new Point3d(5, 5, 5), p.TransformBy(Matrix3d.Displacement(new Vector3d(3, 4, 0))));
            Near(new Point3d(3, 1, 9), p.TransformBy(Matrix3d.Scaling(2, new Point3d(1, 1, 1))));

            // Matrices compose right to left, and the inverse undoes the composition.
            Matrix3d m = Matrix3d.Displacement(new Vector3d(3, 4, 0)) * Matrix3d.Rotation(0.7, new Vector3d(1, 2, 3), new Point3d(-1, 0, 2));
            Near(p.TransformBy(Matrix3d.Rotation(0.7, new Vector3d(1, 2, 3), new Point3d(-1, 0, 2))) + new Vector3d(3, 4, 0), p.TransformBy(m));
            Assert.True((m.Inverse() * m).IsEqualTo(Matrix3d.Identity));
            Assert.Equal(new Vector3d(1, 0, 0), Matrix3d.Displacement(new Vector3d(9, 9, 9)) * new Vector3d(1, 0, 0));

            // A plane's coordinates and the world's: plane origin and axes map onto the world's.
            var tilted = new Plane(new Point3d(1, 2, 3), new Vector3d(0, 1, 1));
            Near(Point3d.Origin, new Point3d(1, 2, 3).TransformBy(Matrix3d.WorldToPlane(tilted)));
            Near(p, p.TransformBy(Matrix3d.WorldToPlane(tilted)).TransformBy(Matrix3d.PlaneToWorld(tilted)));
            Matrix3d align = Matrix3d.AlignCoordinateSystem(Point3d.Origin, Vector3d.XAxis, Vector3d.YAxis, Vector3d.ZAxis,
                new Point3d(10, 0, 0), Vector3d.YAxis, Vector3d.XAxis.Negate(), Vector3d.ZAxis);
            Near(new Point3d(9, 2, 5), p.TransformBy(align));
            Assert.Equal(new Point3d(10, 0, 0), align.CoordinateSystem3d.Origin);

            // The box around a turned square holds all four turned corners.
            var box = new Extents3d(new Point3d(0, 0, 0), new Point3d(2, 2, 0));
            box.TransformBy(Matrix3d.Rotation(Math.PI / 4, Vector3d.ZAxis, Point3d.Origin));
            Assert.Equal(-Math.Sqrt(2), box.MinPoint.X, 9);
            Assert.Equal(Math.Sqrt(2), box.MaxPoint.X, 9);
            Assert.Equal(2 * Math.Sqrt(2), box.MaxPoint.Y, 9);
        }

        [Fact]
        public void DistancesAndAngles()
        {
            Assert.Equal(13, new Point3d(1, 2, 3).DistanceTo(new Point3d(4, 6, 15)), 9);
            Assert.Equal(1.5 * Math.PI, new Vector2d(0, -2).Angle, 9);
            Assert.Equal(Math.PI / 2, new Vector3d(1, 0, 0).GetAngleTo(new Vector3d(0, 0, 3)), 9);
            // Measured about a reference axis the angle runs on past pi, counter-clockwise.
            Assert.Equal(1.5 * Math.PI, Vector3d.XAxis.GetAngleTo(new Vector3d(0, -1, 0), Vector3d.ZAxis), 9);
            Assert.Equal(0.75 * Math.PI, new Vector3d(-1, 1, 7).AngleOnPlane(new Plane()), 9);
            Vector3d perpendicular = new Vector3d(1, 2, 3).GetPerpendicularVector();
            Assert.Equal(0, perpendicular.DotProduct(new Vector3d(1, 2, 3)), 9);
            Assert.Equal(new Vector3d(0, 0, 1), Vector3d.XAxis.CrossProduct(Vector3d.YAxis));

            // Segments that cross meet in one point; ones that stop short of each other do not.
            var s1 = new LineSegment2d(new Point2d(0, 0), new Point2d(4, 4));
            Point2d[] hit = s1.IntersectWith(new LineSegment2d(new Point2d(0, 4), new Point2d(4, 0)));
            Assert.True(hit[0].IsEqualTo(new Point2d(2, 2)));
            Assert.Null(s1.IntersectWith(new LineSegment2d(new Point2d(3, 0), new Point2d(5, -2))));
            Assert.True(s1.IsColinearTo(new LineSegment2d(new Point2d(5, 5), new Point2d(7, 7))));

            // Two circles of radius 5 whose centres are 8 apart meet 3 either side of the centre line.
            var c1 = new CircularArc3d(new Point3d(0, 0, 0), Vector3d.ZAxis, 5);
            var c2 = new CircularArc3d(new Point3d(8, 0, 0), Vector3d.ZAxis, 5);
            Point3d[] meet = c1.IntersectWith(c2);
            Assert.Equal(2, meet.Length);
            Assert.Contains(meet, q => q.IsEqualTo(new Point3d(4, 3, 0)));
            Assert.Contains(meet, q => q.IsEqualTo(new Point3d(4, -3, 0)));
            Assert.Null(c1.IntersectWith(new CircularArc3d(new Point3d(20, 0, 0), Vector3d.ZAxis, 5)));
            Assert.Equal(Math.PI / 2, c1.GetParameterOf(new Point3d(0, 5, 0)) - c1.GetParameterOf(new Point3d(5, 0, 0)), 9);
        }
    }
}
