/*
 * Describes the corner where two 2D line segments meet. The constructor intersects the segments,
 * keeps the first crossing point, and marks the corner invalid when there is none. For a valid
 * corner it then finds the far end of each segment, classifies where those ends lie into dx/dy
 * signs, and derives an angle pointing away from the wedge between the segments. The results live
 * in public fields, so they are meaningful only after the constructor has run on intersecting
 * segments. Two further methods, one of them static, compute a bisector angle directly from any
 * pair of segments without using the fields.
 */
using System;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using System.Xml.Linq;
using Teigha.Runtime;
using LanlaZa.EditorInput;
using Net = NetTopologySuite.Geometries;
using System.Windows;
using System.Windows.Media;

namespace CYLAVIO.Models
    {
    public class corner
        {
        Teigha.Geometry.LineSegment2d line1, line2;
        /// <summary>
        /// Radians, set by getExactHalfAngle to the direction opposite the bisector of the smaller
        /// angle between the two arms.
        /// </summary>
        public double halfAngle;
        public Teigha.Geometry.Point2d pointOfIntersection, pt1, pt2;
        /// <summary>
        /// Set by setDxDySign; they keep their current values (zero on a new corner) when none of
        /// its four sign tests matches.
        /// </summary>
        public int dxSign, dySign;
        public Point3d p1, p2;
        /// <summary>
        /// Either 0 or π, recording which branch getExactHalfAngle took.
        /// </summary>
        public double bulge;
        public bool isValid;
        public corner(Teigha.Geometry.LineSegment2d l1, Teigha.Geometry.LineSegment2d l2)
            {
            line1 = l1;
            line2 = l2;

            // Only the first returned point is used as the corner vertex.
            Teigha.Geometry.Point2d[] pts = line1.IntersectWith(line2);

            if (pts.Length > 0)
                {
                pointOfIntersection = pts[0];
                isValid = true;
                }
            else
                {
                // With no intersection, the far ends, signs and halfAngle stay at their defaults,
                // so callers must check isValid before reading them.
                isValid = false;
                return;
                }
            // Both calls read pt1 and pt2 as well as pointOfIntersection, so those points must
            // already hold the far segment ends.
            setpt1pt2();
            setDxDySign();
            halfAngle = getExactHalfAngle();
            }
        public double getExactHalfAngle()
            {
            double ret = 0;


            Teigha.Geometry.LineSegment2d basePoint = new Teigha.Geometry.LineSegment2d(this.pointOfIntersection, pt1);
            Teigha.Geometry.LineSegment2d basePointSeq2 = new Teigha.Geometry.LineSegment2d(this.pointOfIntersection, pt2);

            // A plane through the vertex with normal +Z, so AngleOnPlane measures each arm within
            // the XY plane.
            Teigha.Geometry.Plane p = new Teigha.Geometry.Plane(new Point3d(this.pointOfIntersection.X, this.pointOfIntersection.Y, 0), new Vector3d(0, 0, 1));
            double angle, angle2;
            LanlaZa.EditorInput.Editor ed;
            Teigha.Geometry.Vector2d v1;

            Point3d src1 = new Point3d(basePoint.StartPoint.X, basePoint.StartPoint.Y, 0);
            Vector3d vec1 = src1.GetVectorTo(new Point3d(basePoint.EndPoint.X, basePoint.EndPoint.Y, 0));
            angle = vec1.AngleOnPlane(p);

            Point3d src2 = new Point3d(basePointSeq2.StartPoint.X, basePointSeq2.StartPoint.Y, 0);
            Vector3d vec2 = src2.GetVectorTo(new Point3d(basePointSeq2.EndPoint.X, basePointSeq2.EndPoint.Y, 0));
            angle2 = vec2.AngleOnPlane(p);

            ed = LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Editor;

            // The branch decides whether the plain average of the two arm angles lies inside the
            // smaller wedge. Example: arms at 0 and π/2 differ by less than π and average π/4,
            // which is inside, so π is subtracted to give −3π/4. Arms at 0.1 and 5.0 differ by
            // 4.9, and their average 2.55 already lies opposite the small wedge centred near
            // −0.59, so it is kept. Either way the result points away from the corner's interior.
            if (Math.Abs(angle - angle2) < Math.PI)
                {
                v1 = basePoint.Direction;

                ret = (v1.Angle + basePointSeq2.Direction.Angle) / 2 - Math.PI;
                bulge = Math.PI * 0;
                }
            else
                {
                v1 = basePoint.Direction;

                ret = (v1.Angle + basePointSeq2.Direction.Angle) / 2;
                bulge = Math.PI * 1;
                }
            return ret;
            }
        /// <summary>
        /// Converts radians to degrees; for example, π/2 gives 90.
        /// </summary>
        public double getDegrees(double rad)
            {
            double ret = 0;
            ret = (rad * 180) / Math.PI;
            return ret;
            }
        public void setDxDySign()
            {
            double PointOfIntersectionX, PointOfIntersectionY, pt1X, pt1Y, pt2X, pt2Y;

            PointOfIntersectionX = this.pointOfIntersection.X;
            PointOfIntersectionY = this.pointOfIntersection.Y;

            pt1X = this.pt1.X;
            pt1Y = this.pt1.Y;

            pt2X = this.pt2.X;
            pt2Y = this.pt2.Y;

            double Q1x, Q1y, Q2x, Q2y;

            // Q1 and Q2 point from each far end toward the vertex.
            Q1x = PointOfIntersectionX - pt1X;
            Q1y = PointOfIntersectionY - pt1Y;

            Q2x = PointOfIntersectionX - pt2X;
            Q2y = PointOfIntersectionY - pt2Y;

            // The tests run in order, x before y, and the first match wins. Example: vertex (0,0)
            // with ends (−5,0) and (−3,4) gives Q1x=5 and Q2x=3, so both signs become 1.
            if (Q2x > 0 && Q1x > 0)
                {
                dxSign = 1;
                dySign = 1;
                }
            else if (Q2x < 0 && Q1x < 0)
                {
                dxSign = -1;
                dySign = -1;
                }
            else if (Q1y > 0 && Q2y > 0)
                {
                dxSign = 1;
                dySign = -1;
                }
            else if (Q1y < 0 && Q2y < 0)
                {
                dxSign = -1;
                dySign = 1;
                }
            }
        /// <summary>
        /// For each segment, the end away from the vertex is taken when the start sits on the
        /// vertex. Otherwise the start is taken, even when the segments cross mid-span.
        /// </summary>
        public void setpt1pt2()
            {
            Teigha.Geometry.Point2d point;
            point = this.line1.StartPoint;
            if (point.IsEqualTo(pointOfIntersection))
                pt1 = line1.EndPoint;
            else
                pt1 = line1.StartPoint;

            point = this.line2.StartPoint;
            if (point.IsEqualTo(pointOfIntersection))
                pt2 = line2.EndPoint;
            else
                pt2 = line2.StartPoint;
            }
        /// <summary>
        /// The parameters shadow the fields of the same names, so this method works only on its
        /// arguments. In each shared-endpoint case it negates whichever directions are needed to
        /// make both vectors point away from the shared point, then averages their angles.
        /// </summary>
        public double GetHalfAngle(Teigha.Geometry.LineSegment2d line1, Teigha.Geometry.LineSegment2d line2)
            {
            Teigha.Geometry.Vector2d v;

            // Colinear segments return line1's direction angle unchanged.
            if (line1.IsColinearTo(line2))
                {
                v = line1.Direction;
                return v.Angle;
                }
            else if (line1.StartPoint.IsEqualTo(line2.StartPoint))
                {
                v = line1.Direction;
                var startpoint = v.Angle;
                v = line2.Direction;
                return (startpoint + v.Angle) / 2;

                }
            else if (line1.StartPoint.IsEqualTo(line2.EndPoint))
                {
                v = line1.Direction;
                var startpoint = v.Angle;
                v = line2.Direction;
                v = v.Negate();
                return (startpoint + v.Angle) / 2;
                }
            else if (line1.EndPoint.IsEqualTo(line2.StartPoint))
                {
                v = line1.Direction;
                v = v.Negate();
                var endpoint = v.Angle;
                v = line2.Direction;
                return (endpoint + v.Angle) / 2;
                }
            else if (line1.EndPoint.IsEqualTo(line2.EndPoint))
                {
                v = line1.Direction;
                v = v.Negate();
                var endpoint = v.Angle;
                v = line2.Direction;
                v = v.Negate();
                return (endpoint + v.Angle) / 2;
                }
            else
                {
                // This case handles segments that meet away from their ends, and it needs a real
                // intersection because element [0] is read. Each arm vector runs from the crossing
                // to the farther end of its segment.
                var IntPoint = line1.IntersectWith(line2)[0];
                var negativeLine1 = IntPoint.GetDistanceTo(line1.StartPoint) < IntPoint.GetDistanceTo(line1.EndPoint) ? IntPoint.GetVectorTo(line1.EndPoint) : IntPoint.GetVectorTo(line1.StartPoint);
                var negativeLine2 = IntPoint.GetDistanceTo(line2.StartPoint) < IntPoint.GetDistanceTo(line2.EndPoint) ? IntPoint.GetVectorTo(line2.EndPoint) : IntPoint.GetVectorTo(line2.StartPoint);
                return (negativeLine1.Angle + negativeLine2.Angle) / 2;
                }
            }
        /// <summary>
        /// Parallel segments return their common direction, and antiparallel ones return a
        /// direction perpendicular to line1.
        /// </summary>
        public static double GetBisectorAngle(Teigha.Geometry.LineSegment2d line1, Teigha.Geometry.LineSegment2d line2)
            {
            Teigha.Geometry.Vector2d v;
            if (line1.Direction.IsEqualTo(line2.Direction))
                {
                v = line1.Direction;
                return v.Angle;
                }
            else if (line1.Direction.IsEqualTo(line2.Direction.Negate()))
                {
                v = line1.Direction;
                v = v.GetPerpendicularVector();
                return v.Angle;
                }
            else
                {
                var intersectionPoint = line1.IntersectWith(line2)[0];
                var line1Point = intersectionPoint.GetDistanceTo(line1.StartPoint) < intersectionPoint.GetDistanceTo(line1.EndPoint) ? intersectionPoint.GetVectorTo(line1.EndPoint) : intersectionPoint.GetVectorTo(line1.StartPoint);
                var line2Point = intersectionPoint.GetDistanceTo(line2.StartPoint) < intersectionPoint.GetDistanceTo(line2.EndPoint) ? intersectionPoint.GetVectorTo(line2.EndPoint) : intersectionPoint.GetVectorTo(line2.StartPoint);
                // Summing the unit arm vectors gives the wedge bisector whatever the arm lengths
                // or where the angles wrap. For example, arms (2,0) and (0,3) normalise to (1,0)
                // and (0,1), which sum to (1,1) with angle π/4.
                v = line1Point.GetNormal() + line2Point.GetNormal();
                return v.Angle;
                }
            }
        }
    }
