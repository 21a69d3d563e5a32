/*
 * Gives CAD polylines helpers for containment tests, vertex reads, sampling points by distance
 * along the curve, bulge computation and conversion of segments into edge or segment lists for the
 * cadaster model and NetTopologySuite. The methods share no state and do not call one another;
 * each reads the polyline through its own API calls and returns a new list or collection. Only
 * GetVertices depends on outside state: it needs an open top transaction on the polyline's
 * database.
 */
using System;
using System.Collections.Generic;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using NetTopologySuite.Geometries;
using NetTopologySuite.Triangulate;
using CYLAVIO.Models.Cadaster;


namespace CYLAVIO.Extensions
{
    public static partial class PolylineExtension
    {
        /// <summary>
        /// Determines whether a given point lies inside a closed polyline using the Ray Casting algorithm.
        /// </summary>
        /// <param name="poly">The closed polyline to test against.</param>
        /// <param name="pt">The Point2d to check.</param>
        /// <returns>True if the point is inside, otherwise false.</returns>
        public static bool IsPointInside(this Polyline poly, Point2d pt)
        {
            // Vertices are read as straight chords, so bulges are ignored and arc edges count as
            // their chords. Example: square (0,0),(10,0),(10,10),(0,10) with pt (5,5): only the
            // edges at x=0 and x=10 straddle y=5, 5<0 fails, 5<10 toggles once, result true.
            var n = poly.NumberOfVertices;
            bool result = false;

            // j trails i by one and starts at the last vertex, so the first pair tested is the
            // closing edge n-1→0.
            int j = n - 1;
            for (int i = 0; i < n; j = i++)
            {
                var p1 = poly.GetPoint2dAt(j);
                var p2 = poly.GetPoint2dAt(i);
                // The straddle test runs first, and && short-circuits, so the division only runs
                // when the two Y values differ and is never by zero.
                bool intersect = ((p1.Y > pt.Y) != (p2.Y > pt.Y)) &&
                    (pt.X < (p2.X - p1.X) * (pt.Y - p1.Y) / (p2.Y - p1.Y) + p1.X);

                if (intersect) result = !result;
            }

            return result;
        }
        public static List<Vertex2d> GetVertices(this Polyline2d pline)
        {
            Assert.IsNotNull(pline, nameof(pline));
            // Vertices are opened through the database's top transaction. Calling this without an
            // active transaction throws instead of opening objects outside one.
            var trans = pline.Database.TransactionManager.TopTransaction;
            if (trans == null)
            {
                throw new Teigha.Runtime.Exception(Teigha.Runtime.ErrorStatus.UnknownException);
            }

            var trans1 = trans;

            var vertices = new List<Vertex2d>();
            foreach (ObjectId vertexId in pline)
            {
                var vertex = (Vertex2d)trans1.GetObject(vertexId, Teigha.DatabaseServices.OpenMode.ForRead);
                // Spline control vertices are frame points rather than points on the curve, so
                // they are left out of the result.
                if (vertex.VertexType != Vertex2dType.SplineControlVertex)
                {
                    vertices.Add(vertex);
                }
            }

            return vertices;
        }

        public static List<Polyline> mergePolylines(this List<Polyline> polys)
        {
            return new List<Polyline>();
        }

        public static Point3dCollection GetPointsAtDistanceAlongPolylineZero(this Polyline polyline, double distance)
        {
            Point3dCollection points = new Point3dCollection();

            
            // Samples run from 0 to the total length inclusive, with the length recomputed each
            // pass. Example: length 25, step 10 gives 0, 10, 20.
            for (double currentDistance = 0; currentDistance <= polyline.GetDistanceAtParameter(polyline.EndParam); currentDistance += distance)
            {
                if (currentDistance > polyline.GetDistanceAtParameter(polyline.EndParam))
                {
                    break;
                }

                double parameter = polyline.GetParameterAtDistance(currentDistance);
                Point3d point = polyline.GetPointAtParameter(parameter);


                int sl= points.Add(point);
            }



            return points;
        }


        public static Point3dCollection GetPointsAtDistanceAlongPolyline(this Polyline polyline, double distance, double offset=0)
        {
            Point3dCollection points = new Point3dCollection();
            // Sampling starts at offset, and the inner break caps it at the total length. Example:
            // length 25, step 10, offset 3 gives 3, 13, 23.
            for (double currentDistance = offset; currentDistance <= polyline.GetDistanceAtParameter(polyline.EndParam) + offset; currentDistance += distance)
            {
                if (currentDistance > polyline.GetDistanceAtParameter(polyline.EndParam))
                {
                    break;
                }

                double parameter = polyline.GetParameterAtDistance(currentDistance);
                Point3d point = polyline.GetPointAtParameter(parameter);

                points.Add(point);

            }
            return points;
        }

        public static double GetBulge(Point3d p1, Point3d p2, Point3d arcMid,double bulge)
        {
            // The chord midpoint is built with Z 0 and compared with arcMid to get the sagitta.
            // bulge1 = 2·sagitta/chord. Example: p1 (0,0), p2 (2,0), arcMid (1,1) gives height 1,
            // width 2, bulge 1, a semicircle.
            Point3d bulgeCenter = new Point3d((p1.X + p2.X) / 2, (p1.Y + p2.Y) / 2, 0);
            double bulgeHeight = bulgeCenter.DistanceTo(arcMid);
            double bulgeWidth = p1.DistanceTo(p2);
            double bulge1 = (bulgeHeight * 2) / bulgeWidth;

            // Only the sign is taken from the given bulge. When bulge is 0, the computed value
            // stays positive.
            if (bulge > 0) { if (bulge1 < 0) bulge1 = -bulge1; } else if (bulge < 0) { if (bulge1 > 0) bulge1 = -bulge1; }
            return bulge1;
        }

        public static Point3dCollection GetPointsAtDistanceAlongPolylineByList(this Polyline polyline, List<double> distance)
        {
            Point3dCollection points = new Point3dCollection();

            foreach (var s in distance)
            {
                double currentDistance = s;
                // Distances are handled in list order, and the first one past the total length
                // ends the loop. Any later in-range distances are skipped.
                if (currentDistance > polyline.GetDistanceAtParameter(polyline.EndParam))
                {
                    break;
                }

                double parameter = polyline.GetParameterAtDistance(currentDistance);
                Point3d point = polyline.GetPointAtParameter(parameter);

                int sl = points.Add(point);

            }
            return points;
        }

        public static Entity getSegmentAsEntity(this Polyline pl, int index)
        {
            // Both branches read the segment as a line segment and return a new Line between its
            // endpoints that has not been added to any database.
            if (pl.GetSegmentType(index) == Teigha.DatabaseServices.SegmentType.Line)
            {
                LineSegment3d segment = pl.GetLineSegmentAt(index);
               
                return new Line(segment.StartPoint, segment.EndPoint);
            }
            else
            {
                LineSegment3d segment = pl.GetLineSegmentAt(index);
                return new Line(segment.StartPoint, segment.EndPoint);
            }
        }

        public static List<pEdge> GetEdgesFromPolyline(this Polyline pline)
        {
            List<pEdge> pEdges = new List<pEdge>();
            int numVertices = pline.NumberOfVertices;
            // Vertices are paired as (0,1), (2,3) and so on while index < n-2. Example: n=6 gives
            // edges 0→1 and 2→3.
            for (int index = 0; index < numVertices - 2; index += 2)
            {
                Point3d start = pline.GetPoint3dAt(index);
                Point3d end = pline.GetPoint3dAt(index + 1);
                pEdges.Add(new pEdge(start, end, false, 0.0, 0.0));
            }

            // If the polyline is not closed, add the closing segment manually
            if (!pline.Closed  && numVertices > 1)
            {
                Point3d start = pline.GetPoint3dAt(numVertices-1);
                Point3d end = pline.GetPoint3dAt(0);
                // A closing edge shorter than 0.001 is dropped, so a last vertex that repeats the
                // first adds no zero-length edge.
                if (start.DistanceTo(end) > 0.001 ) pEdges.Add(new pEdge(start, end, false, 0.0, 0.0));
            }

            return pEdges;
        }

        public static List<pEdge> getAllLotEdges(this Polyline pline)
        {
            List<pEdge> pEdges = new List<pEdge>();

            // One edge per vertex; at the last vertex the end wraps to vertex 0 to give the closing
            // segment.
            for (int i = 0;  i < pline.NumberOfVertices; i += 1)
            {
                var i1 = (i==pline.NumberOfVertices-1?0:i+1);
                Point3d start = pline.GetPoint3dAt(i);
                Point3d end = pline.GetPoint3dAt(i1);

                // Only Line and Arc segments produce an edge; other segment types add nothing for
                // that index.
                if (pline.GetSegmentType(i) == SegmentType.Line)
                {
                    var pedge = new pEdge(start, end, false, 0, 0);
                    pEdges.Add(pedge);
                }
                else if (pline.GetSegmentType(i) == SegmentType.Arc)
                {
                    // The arc geometry is disposed at the end of the using block, after its
                    // center, endpoints, bulge and radius are copied into the edge.
                    using (CircularArc2d segment = pline.GetArcSegment2dAt(i))
                    {
                        Point3d p1 = new Point3d(segment.StartPoint.X,segment.StartPoint.Y,0.0);
                        Point3d p2 = new Point3d(segment.EndPoint.X, segment.EndPoint.Y, 0.0);
                        var pedge = new pEdge(p1, p2, false, 0, 0);

                        pedge.center = new Point3d(segment.Center.X, segment.Center.Y, 0);
                        pedge.SetBulge(pline.GetBulgeAt(i));
                        // The value passed to SetArcAngle is the arc segment's GetArea result.
                        pedge.SetArcAngle(segment.GetArea());

                        pedge.radius = segment.Radius;

                        pEdges.Add(pedge);
                    }

                }
              
            }

            return pEdges;
        }

        public static List<Segment> getNTSSegments(this Polyline pl)
        {
            var segsX = new List<Segment>();
            int ind = 0;

            // Only the n-1 consecutive vertex segments are walked here. Z is kept through
            // CoordinateZ.
            while (ind < pl.NumberOfVertices - 1)
            {
                var seg = pl.GetLineSegmentAt(ind);
                // Segments shorter than the global equal-point tolerance are skipped, so
                // coincident vertices yield no degenerate segment.
                if (seg.Length >= Tolerance.Global.EqualPoint)
                {
                    var c = new CoordinateZ(seg.StartPoint.X, seg.StartPoint.Y, seg.StartPoint.Z);
                    var c1 = new CoordinateZ(seg.EndPoint.X, seg.EndPoint.Y, seg.EndPoint.Z);
                    segsX.Add(new Segment(c, c1));
                }


                ind += 1;
            }

            // close the polygon
            if (pl.Closed)
            {
                // The closing segment runs from the polyline's start point to its end point and is
                // added without the length check.
                var c = new CoordinateZ(pl.StartPoint.X, pl.StartPoint.Y, pl.StartPoint.Z);
                var c1 = new CoordinateZ(pl.EndPoint.X, pl.EndPoint.Y, pl.EndPoint.Z);
                segsX.Add(new Segment(c, c1));
            }

            return segsX;
        }

    }

  }
