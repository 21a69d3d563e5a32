/*
 * Finds where two polylines cross in plan view. Each polyline is broken into straight segments
 * between its vertices, with bulges ignored. Every segment of the first is tested against every
 * segment of the second, so the work grows with the product of their segment counts. Tests use
 * only XY coordinates, and points come back with Z set to 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Teigha.Geometry;
using Teigha.DatabaseServices;


namespace CYLAVIO.Extensions
{
    public class PolylineIntersection
    {
        /// <summary>
        /// Returns all intersection points of 2 polylines
        /// </summary>
        public static List<Point3d> GetIntersections(Polyline polyline1, Polyline polyline2)
        {
            List<Point3d> intersections = new List<Point3d>();

            // Get all segments from both polylines
            List<LineSegment3d> segments1 = GetPolylineSegments(polyline1);
            List<LineSegment3d> segments2 = GetPolylineSegments(polyline2);

            // Check intersections between segments
            foreach (LineSegment3d segment1 in segments1)
            {
                foreach (LineSegment3d segment2 in segments2)
                {
                    Point3d? intersection = GetSegmentSegmentIntersection(segment1, segment2);
                    if (intersection != null)
                    {
                        intersections.Add(intersection.Value);
                    }
                }
            }

            return intersections;
        }

        private static List<LineSegment3d> GetPolylineSegments(Polyline pl)
        {
            List<LineSegment3d> segments = new List<LineSegment3d>();
            int vertexCount = pl.NumberOfVertices;

            // Check all segments (including bulge segments as straight lines)
            for (int i = 0; i < vertexCount - 1; i++)
            {
                Point3d start = pl.GetPoint3dAt(i);
                Point3d end = pl.GetPoint3dAt(i + 1);
                segments.Add(new LineSegment3d(start, end));
            }

            // If closed, add the closing segment
            if (pl.Closed)
            {
                Point3d start = pl.GetPoint3dAt(vertexCount - 1);
                Point3d end = pl.GetPoint3dAt(0);
                segments.Add(new LineSegment3d(start, end));
            }

            return segments;
        }

        private static Point3d? GetSegmentSegmentIntersection(LineSegment3d A, LineSegment3d B)
        {
            Point2d P1 = A.StartPoint.Convert2d(Plane.XYPlane);
            Point2d P2 = A.EndPoint.Convert2d(Plane.XYPlane);
            Point2d P3 = B.StartPoint.Convert2d(Plane.XYPlane);
            Point2d P4 = B.EndPoint.Convert2d(Plane.XYPlane);

            double denominator = (P4.Y - P3.Y) * (P2.X - P1.X) - (P4.X - P3.X) * (P2.Y - P1.Y);

            // A near-zero denominator means the segments are parallel or collinear, so overlapping
            // collinear segments report no point.
            if (Math.Abs(denominator) < 1e-10)
                return null;

            // ua and ub are the fractional positions of the crossing along A and B. For example, A
            // (0,0)-(2,2) and B (0,2)-(2,0) give a denominator of -8, ua = ub = 0.5, and the point
            // (1,1).
            double ua = ((P4.X - P3.X) * (P1.Y - P3.Y) - (P4.Y - P3.Y) * (P1.X - P3.X)) / denominator;
            double ub = ((P2.X - P1.X) * (P1.Y - P3.Y) - (P2.Y - P1.Y) * (P1.X - P3.X)) / denominator;

            // The bounds are inclusive, so touching endpoints count, and a crossing at a shared
            // vertex can be added once for each adjacent segment.
            if (ua >= 0 && ua <= 1 && ub >= 0 && ub <= 1)
            {
                double x = P1.X + ua * (P2.X - P1.X);
                double y = P1.Y + ua * (P2.Y - P1.Y);
                return new Point3d(x, y, 0);
            }

            return null;
        }
    }
}
