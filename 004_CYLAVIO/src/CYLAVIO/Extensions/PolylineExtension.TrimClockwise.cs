/*
 * Polyline helpers for joining, orienting, measuring and tidying vertex lists. TrimPolylineBetween
 * copies the stretch of a polyline between two vertices, then appends the part of a clip polyline
 * that lies between the points nearest those two vertices. It uses
 * RoundToNearestIntegerWithTolerance to turn clip parameters into vertex indices, and
 * removeDuplicates to drop coincident vertices. The two orientation tests add up the trapezoid sum
 * over the edges with opposite signs, and only IsPolylineClockwise accounts for arcs.
 */
using Teigha.DatabaseServices;
using Teigha.Geometry;
using System;
using System.Linq;

namespace CYLAVIO.Extensions
{
    public static partial class PolylineExtension
    {


        /// <summary>
        /// Returns a new polyline. The source is only read from a clone, but the clip polyline is
        /// reversed when its vertices are walked backwards. Both vertex indices must be valid for
        /// the source.
        /// </summary>
        private static Polyline TrimPolylineBetween(Polyline iplin, int vtxFrom, int vtxTo, Polyline clipPoly)
        {
            Polyline curve = new Polyline();
            using (Polyline polyline = iplin.Clone() as Polyline)
            {
                //add curve completlely
                if (vtxFrom > vtxTo)
                {
                    // When vtxFrom is the larger index, the copy runs straight from vtxTo up to
                    // vtxFrom. For example, indices 5 and 2 copy vertices 2, 3, 4 and 5.
                    for (int i = vtxTo; i <= vtxFrom; i = i + 1)
                    {
                        // The last copied vertex gets bulge 0 so that the segment joining it to
                        // the clip path is straight.
                        curve.AddVertexAt(curve.NumberOfVertices, polyline.GetPoint2dAt(i), i == vtxFrom ? 0 : polyline.GetBulgeAt(i), 0, 0);
                    }
                }
                //else forward
                else
                {
                    // Otherwise the copy wraps past the end of the source. For example, from 1 to
                    // 3 on a six-vertex polyline copies 3, 4, 5, 0 and 1.
                    for (int i = vtxTo; i < polyline.NumberOfVertices; i = i + 1)
                    {
                        curve.AddVertexAt(curve.NumberOfVertices, polyline.GetPoint2dAt(i), polyline.GetBulgeAt(i), 0, 0);
                    }
                    for (int i = 0; i <= vtxFrom; i = i + 1)
                    {
                        curve.AddVertexAt(curve.NumberOfVertices, polyline.GetPoint2dAt(i), i == vtxFrom ? 0 : polyline.GetBulgeAt(i), 0, 0);
                    }
                }

                Point3d pointClosestFrom = polyline.GetPoint3dAt(vtxFrom);
                pointClosestFrom = clipPoly.GetClosestPointTo(pointClosestFrom, false);
                double closestParam = clipPoly.GetParameterAtPoint(pointClosestFrom);
                // A parameter that is within 1e-12 of a whole number snaps to it. Any other value
                // is cut down by the int cast, so 2.7 becomes vertex 2.
                int numFrom = (int)RoundToNearestIntegerWithTolerance(closestParam);
                Point3d pointClosestTo = polyline.GetPoint3dAt(vtxTo);
                pointClosestTo = clipPoly.GetClosestPointTo(pointClosestTo, false);
                closestParam = clipPoly.GetParameterAtPoint(pointClosestTo);
                int numTo = (int)RoundToNearestIntegerWithTolerance(closestParam);

                //test to sort numbers
                Point2d circlePoint = curve.GetPoint2dAt(0);
                double closestDistanceFrom = circlePoint.GetDistanceTo(clipPoly.GetPoint2dAt(numFrom));
                double closestDistanceTo = circlePoint.GetDistanceTo(clipPoly.GetPoint2dAt(numTo));
                // The copied curve starts at vtxTo. The clip index whose vertex lies nearer that
                // start is moved into numTo, so the walk begins at the far end and finishes near
                // the start.
                if (closestDistanceFrom < closestDistanceTo)
                {
                    int nunInm = numFrom;
                    numFrom = numTo;
                    numTo = nunInm;
                }

                //appent
                if (numFrom < numTo)
                {
                    // Forward walk: each clip vertex keeps its own bulge, and the bulge of the
                    // final vertex is copied along with it.
                    for (int i = numFrom; i <= numTo; i = i + 1)
                    {
                        double bulge = clipPoly.GetBulgeAt(i);
                        curve.AddVertexAt(curve.NumberOfVertices, clipPoly.GetPoint2dAt(i), bulge, 0, 0);
                    }
                }
                else
                {
                    // clipPoly is walked backwards from numFrom to just after numTo, each vertex
                    // taking the negated bulge of the segment before it; it is then reversed in
                    // place.
                    for (int i = numFrom; i > numTo; i = i - 1)
                    {
                        double bulge = -clipPoly.GetBulgeAt(i - 1);
                        curve.AddVertexAt(curve.NumberOfVertices, clipPoly.GetPoint2dAt(i), bulge, 0, 0);
                    }
                    clipPoly.ReverseCurve();
                }
                curve = curve.removeDuplicates();


                // removeDuplicates only tests pairs at odd/even positions, so this second pass
                // checks neighbours that shifted into new pairs after the first pass removed
                // vertices.
                curve = curve.removeDuplicates();
            }
            return curve;
        }



        /// <summary>
        /// Returns the input unchanged unless it is within the tolerance of an integer. For
        /// example, 2.9999999999999 gives 3.0, while 2.4 stays 2.4.
        /// </summary>
        public static double RoundToNearestIntegerWithTolerance(double value, double tolerance = 1e-12)
        {
            double nearest = Math.Round(value);
            if (Math.Abs(value - nearest) < tolerance)
            {
                return nearest;
            }
            return value;
        }

        public static double getExtArea(this Polyline pl)
        {
            Extents3d extents = pl.GeometricExtents;

            // Area of the axis-aligned bounding box, not of the shape. For example, extents from
            // (1,2) to (4,6) give 3 × 4 = 12.
            double area = 0;
            Point3d ptmax = extents.MaxPoint;
            double x2 = ptmax.X;
            ptmax = extents.MinPoint;
            double x1 = ptmax.X;
            double deltaX = x2 - x1;

            ptmax = extents.MaxPoint;
            double y2 = ptmax.Y;
            ptmax = extents.MinPoint;
            double y1 = ptmax.Y;
            double deltaY = y2 - y1;


            area = deltaX * deltaY;
            return area;
        }

        /// <summary>
        /// Bulges are ignored, and the closing edge is always counted whether or not the polyline
        /// is closed.
        /// </summary>
        public static bool IsClockwise(this Polyline pl)
        {
            double sum = 0;
            for (int i = 0; i < pl.NumberOfVertices; i += 1)
            {
                var pt1 = pl.GetPoint2dAt(i);
                var pt2 = pl.GetPoint2dAt((i + 1) % pl.NumberOfVertices);
                // For the square (0,0),(0,1),(1,1),(1,0), the edge terms are 0, 2, 0 and 0. The
                // sum is 2, so the result is true.
                sum += (pt2.X - pt1.X) * (pt2.Y + pt1.Y);
            }
            return sum > 0;
        }
        /// <summary>
        /// The closing edge is included for closed polylines, and arc segments add their signed
        /// segment area to the chord term. The sign convention is the opposite of IsClockwise.
        /// </summary>
        public static bool IsPolylineClockwise(Polyline polyline)
        {
            double sum = 0;
            // last stops one edge short for open polylines, so no closing edge is added for them.
            for (int i = 0, count = polyline.NumberOfVertices, last = polyline.Closed ? count : count - 1; i < last; i += 1)
            {
                var pt1 = polyline.GetPoint2dAt(i);
                var pt2 = polyline.GetPoint2dAt((i + 1) % count);

                var bulge = polyline.GetBulgeAt(i);
                if (Math.Abs(bulge) > 0)
                {
                    // The trapezoid term equals minus twice the signed area. A positive bulge adds
                    // its segment area to a counter-clockwise shape, so twice that area is
                    // subtracted.
                    sum += (pt2.X - pt1.X) * (pt2.Y + pt1.Y) - 2 * ArcSegmentArea(pt1, pt2, bulge);
                }
                else sum += (pt2.X - pt1.X) * (pt2.Y + pt1.Y);

            }

            return sum < 0;
        }

        private static double ArcSegmentArea(Point2d pt1, Point2d pt2, double bulge)
        {
            double distance = pt1.GetDistanceTo(pt2);
            // theta is the arc's included angle. For example, bulge 1 gives theta = π and chord 2
            // gives radius 1, so the area is π/2. A zero bulge would divide by zero here, which is
            // why the caller tests for it first.
            double theta = 4 * Math.Atan(Math.Abs(bulge));
            double radius = distance / (2 * Math.Sin(theta / 2));
            double area = 0.5 * radius * radius * (theta - Math.Sin(theta));

            return bulge > 0 ? area : -area;
        }

        /// <summary>
        /// Changes the polyline in place and returns the same instance.
        /// </summary>
        public static Polyline removeDuplicates(this Polyline pline)
        {
            var list = new System.Collections.Generic.List<int>();
            // Only pairs (0,1), (2,3) and so on are compared, so a duplicate pair such as (1,2) is
            // not found in this pass.
            for (int i = 1; i < pline.NumberOfVertices; i = i + 2)
            {
                Point2d pt = pline.GetPoint2dAt(i);
                if (pt.IsEqualTo(pline.GetPoint2dAt(i - 1), new Tolerance(0.000001, 0.000001)))
                {
                    // When the bulges match, the later vertex is dropped.
                    if (pline.GetBulgeAt(i) == pline.GetBulgeAt(i - 1))
                    {
                        list.Add(i);
                    }
                    else
                    {
                        // When the bulges differ, the vertex with the arc is kept; if both are
                        // arcs, the earlier one is dropped.
                        if (pline.GetBulgeAt(i) == 0)
                            list.Add(i);
                        else
                            list.Add(i - 1);
                    }
                }
            }
            Point2d pt1 = pline.GetPoint2dAt(0);
            Point2d pt2 = pline.GetPoint2dAt(pline.NumberOfVertices - 1);
            // If the first and last points coincide, the closing copy is dropped.
            if (pt1.IsEqualTo(pt2, new Tolerance(0.000001, 0.000001)))
            {
                list.Add(pline.NumberOfVertices - 1);
            }
            // Vertices are removed from the highest index down, so the indices still waiting to be
            // removed keep pointing at the right vertices.
            foreach (var item in list.OrderByDescending(x => x))
            {
                // Removal errors are ignored. One example is the last index when it has been
                // listed twice.
                try
                {
                    pline.RemoveVertexAt(item);
                }
                catch (Teigha.Runtime.Exception)
                {
                }
            }
            return pline;
        }
        /// <summary>
        /// Measures the distance to the nearest point on the curve, without extending it. If the
        /// parameter lookup throws, the result is 0.
        /// </summary>
        public static double GetDistanceToPoint(this Polyline curve, Point3d pt)
        {
            Point3d pt2 = curve.GetClosestPointTo(pt, false);
            try
            {
                var prm = curve.GetParameterAtPoint(pt2);
                return pt2.DistanceTo(pt);
            }
            catch (Teigha.Runtime.Exception)
            {
                return 0d;
            }
        }

        /// <summary>
        /// The dot product of (pt1 − pt2) and (pt1 − pt3) is ≤ 0 when the angle at pt1 between pt2
        /// and pt3 is at least 90°.
        /// </summary>
        private static bool IsLeftOfLine(Point3d pt1, Point3d pt2, Point3d pt3)
        {
            Vector3d v1 = pt2.GetVectorTo(pt1);
            Vector3d v2 = pt3.GetVectorTo(pt1);
            double d = v1.DotProduct(v2);
            return d <= 0;
        }
        /// <summary>
        /// Every vertex of l is appended with its bulge and zero widths. A shared join point ends
        /// up duplicated.
        /// </summary>
        public static void appentAtEnd(this Polyline pl, Polyline l)
        {
            for (int i = 0; i < l.NumberOfVertices; i = i + 1)
                pl.AddVertexAt(pl.NumberOfVertices, l.GetPoint2dAt(i), l.GetBulgeAt(i), 0, 0);
        }
        /// <summary>
        /// Only the vertices are collected, in order, so arcs are not sampled.
        /// </summary>
        public static Point3dCollection getPoint3dCollection(this Polyline pl)
        {
            Point3dCollection coll = new Point3dCollection();
            for (int i = 0; i < pl.NumberOfVertices; i = i + 1)
                coll.Add(pl.GetPoint3dAt(i));
            return coll;
        }
    }
}
