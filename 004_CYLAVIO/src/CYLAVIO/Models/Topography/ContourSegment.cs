/*
 * Builds a plan-view contour polyline at height z from an ordered chain of mesh edges that the
 * contour crosses. Each vertex is placed on an edge by linear interpolation between the heights of
 * its two endpoints. The parameterless getContourPolyline emits one vertex per edge and detects
 * closure by comparing point indices. The angRes overload also adds up to three vertices wherever
 * consecutive edges meet at a wide corner, using getInteriorAngle, GetZ and the CAD library's line
 * intersection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace CYLAVIO.Models.Topography
{
    public class ContourSegment
    {
        public bool isIndex { get; set; }
        /// <summary>
        /// Ordered chain of crossed edges; the angRes overload expects each edge to share one
        /// endpoint with the edge before it.
        /// </summary>
        public List<Edge2> edges { get; set; }
        public double z { get; set; }
        /// <summary>
        /// Set only as a side effect of the parameterless getContourPolyline.
        /// </summary>
        public bool isClosed { get; set; }
        /// <summary>
        /// Vertex list indexed by Edge2.StartIndex and EndIndex; only the open branch of the
        /// parameterless getContourPolyline reads it.
        /// </summary>
        public List<Point3d> points { get; set; }
        public Point3dCollection PointCollection { get; set; }

        /// <summary>
        /// Leaves points null, so only the closed branch of the parameterless getContourPolyline or
        /// the angRes overload can run on this instance.
        /// </summary>
        public ContourSegment(List<Edge2> edges, double z)
        {
            this.edges = edges;
            this.z = z;
        }

        public ContourSegment(List<Edge2> edges, double z, List<Point3d> points)
        {
            this.edges = edges;
            this.z = z;
            this.points = points;
        }

        public Polyline getContourPolyline()
        {
            var pl = new Polyline();
            Point2d sPoint = new Point2d();
            Point2d ePoint = new Point2d();
            Point2d lastPoint = new Point2d();
            Point2d cPoint = new Point2d();
            double minZ = 999999;
            double maxZ = 999999;
            double gndZ = 999999;
            // lastEdge holds the list's first element and firstEdge its last; the closure test
            // below compares them with indices reversed.
            var lastEdge = edges.First();
            var firstEdge = edges.Last();
            var edg = edges[0];

            if (lastEdge.StartIndex == firstEdge.EndIndex && lastEdge.EndIndex == firstEdge.StartIndex)
            {
                isClosed = true;
                // Appending the first edge makes the loop emit the starting point again, closing
                // the ring; the list itself grows, so each further call appends another copy.
                edges.Add(edges[0]);
            }
            else
            {
                isClosed = false;
                // Open chain: the first vertex is found by walking from the start point toward the
                // end point along the edge's plan angle. For example, with start (0,0,10), end
                // (4,0,20) and z 15, dist is 4*5/10 = 2 at angle 0, giving (2,0).
                sPoint = new Point2d(points[lastEdge.StartIndex].X, points[lastEdge.StartIndex].Y);
                ePoint = new Point2d(points[lastEdge.EndIndex].X, points[lastEdge.EndIndex].Y);
                minZ = points[lastEdge.StartIndex].Z;
                maxZ = points[lastEdge.EndIndex].Z;
                // An endpoint lying exactly on z gives a ratio of 0 or 1 in the division further
                // down, which places the point on that endpoint.
                if (minZ == maxZ)
                {
                    Vector2d dir = sPoint.GetVectorTo(ePoint);
                    gndZ = dir.Angle;
                    double dist = sPoint.GetDistanceTo(ePoint) * (this.z - minZ) / (maxZ - minZ);
                    Point2d pp = new Point2d(sPoint.X + dist * Math.Cos(gndZ), sPoint.Y + dist * Math.Sin(gndZ));
                    pl.AddVertexAt(pl.NumberOfVertices, pp, 0, 0, 0);
                }
                else
                {
                    Vector2d dir = sPoint.GetVectorTo(ePoint);
                    gndZ = dir.Angle;
                    double dist = sPoint.GetDistanceTo(ePoint) * (this.z - minZ) / (maxZ - minZ);
                    Point2d pp = new Point2d(sPoint.X + dist * Math.Cos(gndZ), sPoint.Y + dist * Math.Sin(gndZ));
                    pl.AddVertexAt(pl.NumberOfVertices, pp, 0, 0, 0);
                }
            }
            // A closed chain has no vertex yet, so it starts at 0; an open chain already has
            // edges[0]'s vertex, so it starts at 1.
            for (int k = isClosed ? 0 : 1; k < edges.Count; k++)
                pl.AddVertexAt(pl.NumberOfVertices, getInterpolatedPointOnEdge(edges[k], this.z), 0, 0, 0);
            return pl;
        }

        public Polyline getContourPolyline(double angRes)
        {
            var pl = new Polyline();
            // Uses each edge's own s and e points rather than the points list.
            Edge2 lastEdge = edges[0];
            Point2d lastPoint = getInterpolatedPointOnEdge(edges[0], this.z);
            int i = 0;
            int vertexIndex = 0;
            pl.AddVertexAt(vertexIndex, lastPoint, 0, 0, 0);
            Point3d p = new Point3d(lastPoint.X, lastPoint.Y, 0);
            i = 1;

            for (; i < edges.Count; i += 1)
            {
                Point3d sPoint = lastEdge.s;
                Point3d ePoint = lastEdge.e;
                var edge = edges[i];
                Point3d edgeStart = edge.s;
                Point3d edgeEnd = edge.e;
                Point3d intersectedPoint = new Point3d();
                Line A1;
                Line A2;
                Line line1;

                // Finds the corner shared by the previous and current edge. A1 and A2 run from
                // that corner along each edge, and line1 joins their two far ends. The final else
                // assumes the two end points match.
                if (sPoint.Equals(edgeStart))
                {
                    A1 = new Line(sPoint, ePoint);
                    intersectedPoint = sPoint;
                    A2 = new Line(edgeStart, edgeEnd);
                    line1 = new Line(ePoint, edgeEnd);
                }
                else if (ePoint.Equals(edgeStart))
                {
                    A1 = new Line(ePoint, sPoint);
                    intersectedPoint = ePoint;
                    A2 = new Line(edgeStart, edgeEnd);
                    line1 = new Line(sPoint, edgeEnd);
                }
                else if (sPoint.Equals(edgeEnd))
                {
                    A1 = new Line(sPoint, ePoint);
                    intersectedPoint = sPoint;
                    A2 = new Line(edgeEnd, edgeStart);
                    line1 = new Line(ePoint, edgeStart);
                }
                else
                {
                    A1 = new Line(ePoint, sPoint);
                    intersectedPoint = ePoint;
                    A2 = new Line(edgeEnd, edgeStart);
                    line1 = new Line(sPoint, edgeStart);
                }
                // Line.Angle is the plan angle of the line from the X axis in radians, from 0 up
                // to 2π.
                var bulgeSp = A1.Angle;
                var bulgeEp = A2.Angle;
                var bulgeDist = getInteriorAngle(A1, A2);
                List<double> bulgeDists = new List<double>() { bulgeSp, bulgeEp };
                var h = 0.0;

                // Picks the sweep start h and direction. In the first three cases the sweep starts
                // at the smaller angle and bulgeDist is negated, so h - dists*j grows. When both
                // angles exceed π it starts at the larger angle and shrinks. If either angle
                // equals π exactly, no case matches and h stays 0.
                if (bulgeSp < Math.PI && bulgeEp < Math.PI)
                {
                    h = bulgeDists.Min();
                    bulgeDist = -bulgeDist;
                }
                else if (bulgeSp > Math.PI && bulgeEp < Math.PI)
                {
                    h = bulgeDists.Min();
                    bulgeDist = -bulgeDist;
                }
                else if (bulgeEp > Math.PI && bulgeSp < Math.PI)
                {
                    h = bulgeDists.Min();
                    bulgeDist = -bulgeDist;
                }
                else if (bulgeEp > Math.PI && bulgeSp > Math.PI)
                {
                    h = bulgeDists.Max();
                }

                lastPoint = getInterpolatedPointOnEdge(edges[i], this.z);
                // Ray length for the sweep: the plan distance from the shared corner to the
                // contour point on the current edge.
                var d2 = (lastPoint - new Point2d(intersectedPoint.X, intersectedPoint.Y)).Length;

                // angRes is in degrees. For example, angRes 10 gives 0.1745 rad, so a 90° corner
                // (1.571 rad) is subdivided and a 5° corner is not.
                if (Math.Abs(bulgeDist) > angRes * Math.PI / 180)
                {
                    // Three rays at h, h - dists and h - 2*dists. With h 0 and bulgeDist -π/2,
                    // they point at 0, π/6 and π/3.
                    int segments = 3;
                    double dists = bulgeDist / segments;
                    var j = 0;
                    List<Point2d> pointsA = new List<Point2d>();
                    while (j < segments)
                    {
                        var dist = h - (dists * j);
                        var x = intersectedPoint.X + (d2 * Math.Cos(dist));
                        var y = intersectedPoint.Y + (d2 * Math.Sin(dist));

                        // A ray runs from the swept point back to the corner. OnBothOperands
                        // reports a hit only within both segments, so a ray that misses line1 adds
                        // no vertex.
                        var line2 = new Line(new Point3d(x, y, 0), new Point3d(intersectedPoint.X, intersectedPoint.Y, 0));

                        Point3dCollection pnts = new Point3dCollection();
                        // line1 is flattened to z 0 so that the plan-view intersection with line2,
                        // which also lies at z 0, can be found.
                        var flatLine1 = new Line(new Point3d(line1.StartPoint.X, line1.StartPoint.Y, 0), new Point3d(line1.EndPoint.X, line1.EndPoint.Y, 0));
                        var intersectionType1 = Intersect.OnBothOperands;

                        line2.IntersectWith(flatLine1, intersectionType1, pnts, IntPtr.Zero, IntPtr.Zero);
                        if (pnts.Count > 0)
                        {
                            var iPnt = pnts[0];
                            // The height is interpolated on line1's wider plan axis, so a line1
                            // vertical in plan is interpolated on Y.
                            var d3 = Math.Abs(line1.EndPoint.X - line1.StartPoint.X) >= Math.Abs(line1.EndPoint.Y - line1.StartPoint.Y)
                                ? GetZ(iPnt.X, line1)
                                : line1.StartPoint.Z + (line1.EndPoint.Z - line1.StartPoint.Z) * (iPnt.Y - line1.StartPoint.Y) / (line1.EndPoint.Y - line1.StartPoint.Y);
                            // A temporary edge from the corner to the hit, carrying the
                            // interpolated height, on which the contour point at z is placed.
                            var newLocaction = new Edge2();
                            newLocaction.s = intersectedPoint;
                            newLocaction.e = new Point3d(iPnt.X, iPnt.Y, d3);
                            lastPoint = getInterpolatedPointOnEdge(newLocaction, this.z);
                            pointsA.Add(new Point2d(lastPoint.X, lastPoint.Y));
                        }
                        j++;
                        // pointsA gains at most one point per ray and is emptied here each time.
                        // The nearest test compares squared distance from the drawing origin.
                        while (pointsA.Count > 0)
                        {
                            var nearest = pointsA
                                .Select(pt => new { Point = pt, Dist = pt.X * pt.X + pt.Y * pt.Y })
                                .Aggregate((a1, a2) => a1.Dist < a2.Dist ? a1 : a2)
                                .Point;
                            vertexIndex++;
                            pl.AddVertexAt(vertexIndex, new Point2d(nearest.X, nearest.Y), 0, 0, 0);
                            pointsA.Remove(nearest);
                        }
                    }
                    // After the sweep, the contour point on the current edge itself closes the
                    // corner.
                    vertexIndex++;
                    lastPoint = getInterpolatedPointOnEdge(edges[i], this.z);
                    pl.AddVertexAt(vertexIndex, lastPoint, 0, 0, 0);
                }
                else
                {
                    vertexIndex++;
                    pl.AddVertexAt(vertexIndex, lastPoint, 0, 0, 0);
                }

                lastEdge = edge;
                lastPoint = getInterpolatedPointOnEdge(lastEdge, this.z);
            }

            // Vertices are 2D, so the elevation lifts the whole polyline to the contour height.
            pl.Elevation = this.z;
            return pl;
        }

        public static double getInteriorAngle(Line l1, Line l2)
        {

            // The vertex is l1's start. Only l2's end is read, so l2 must start at the same point,
            // as A1 and A2 do in the caller.
            double x1 = l1.StartPoint.X;
            double y1 = l1.StartPoint.Y;
            double x2 = l1.EndPoint.X;
            double y2 = l1.EndPoint.Y;
            double x3 = l2.EndPoint.X;
            double y3 = l2.EndPoint.Y;

            double v1x = x2 - x1;   // x component of node1=>node2
            double v2x = x3 - x1;   // x component of node1=>node3
            double v1y = y2 - y1;   // y component of node1=>node2
            double v2y = y3 - y1;   // y component of node1=>node3

            double d1 = Math.Sqrt(v1x * v1x + v1y * v1y);   // magnitude of vector 1
            double d2 = Math.Sqrt(v2x * v2x + v2y * v2y);   // magnitude of vector 2
            // Acos gives an unsigned angle from 0 to π. For example, vectors (1,0) and (0,1) give
            // π/2, whatever their order.
            double c = Math.Acos((v1x * v2x + v1y * v2y) / (d1 * d2));   // interior angle

            return c;
        }

        public static double getInteriorAngle(double x1, double y1, double x2, double y2, double x3, double y3)
        {

            // Same calculation with the vertex at (x1,y1) and the arms toward (x2,y2) and (x3,y3).
            double v1x = x2 - x1;   // x component of node1=>node2
            double v2x = x3 - x1;   // x component of node1=>node3
            double v1y = y2 - y1;   // y component of node1=>node2
            double v2y = y3 - y1;   // y component of node1=>node3

            double d1 = Math.Sqrt(v1x * v1x + v1y * v1y);   // magnitude of vector 1
            double d2 = Math.Sqrt(v2x * v2x + v2y * v2y);   // magnitude of vector 2
            double c = Math.Acos((v1x * v2x + v1y * v2y) / (d1 * d2));   // interior angle

            return c;
        }

        /// <summary>
        /// Linear interpolation of height by X alone along the edge. For example, s (0,_,10), e
        /// (4,_,20) and x 1 give rr 0.25 and 12.5.
        /// </summary>
        public static double GetZ(double x, Edge2 e)
        {
            double tz = 0;
            double x1 = e.s.X;
            double x2 = e.e.X;
            double z1 = e.s.Z;
            double z2 = e.e.Z;
            //http://en.wikipedia.org/wiki/Linear_interpolation
            double rr = (x - x1) / (x2 - x1);

            tz = ((z2 - z1) * rr) + z1;
            return tz;
        }

        /// <summary>
        /// Same interpolation on a Line; the caller uses it only when the line spans at least as
        /// far in X as in Y.
        /// </summary>
        public static double GetZ(double x, Line e)
        {
            double tz = 0;
            double x1 = e.StartPoint.X;
            double x2 = e.EndPoint.X;
            double z1 = e.StartPoint.Z;
            double z2 = e.EndPoint.Z;
            //http://en.wikipedia.org/wiki/Linear_interpolation
            double rr = (x - x1) / (x2 - x1);

            tz = ((z2 - z1) * rr) + z1;
            return tz;
        }

        /// <summary>
        /// Note that z2 holds the start height and z1 the end height. With s (0,0,10), e (4,2,20)
        /// and z 15, rtio is 0.5, giving (2,1). A z outside the edge's range gives rtio outside 0
        /// to 1, which extends the point beyond the edge.
        /// </summary>
        public Point2d getInterpolatedPointOnEdge(Edge2 e, double z)
        {
            double z2 = e.s.Z;
            double z1 = e.e.Z;
            Point3d s = e.s;
            double x1 = s.X;
            double y1 = s.Y;

            Point3d ee = e.e;
            double x2 = ee.X;
            double y2 = ee.Y;

            double rtio = (z - z2) / (z1 - z2);

            var xdiff = x2 - x1;
            var ydiff = y2 - y1;

            var x = (rtio * xdiff) + x1;
            var y = (rtio * ydiff) + y1;
            Point2d xPoint = new Point2d();
            xPoint = new Point2d(x, y);
            return xPoint;
        }
    }
}
