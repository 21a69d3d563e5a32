/*
 * Cuts a closed outline along a straight line and picks one resulting piece. getNearPolygon calls
 * divideIntoTwoNew, which turns the SP_Polyline into a Teigha Polyline, stretches the cut line
 * against it, finds the crossings and builds two closed pieces with TrimPolylineBetween before
 * converting them back to SP_Polyline. getNearPolygon then chooses a piece by which side of the
 * cut line its centroid falls on. divideIntoGPT is a separate split that works directly on Teigha
 * polylines, walking the outline's vertices and switching pieces at each crossing.
 */
using CYLAVIO.Maps;
using CYLAVIO.Models.Cadaster;
using CYLAVIO.SP_DrawJigs;
using System;
using System.Collections.Generic;
using System.Linq;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using CYLAVIO.Models;

namespace CYLAVIO.Extensions
{
    public static partial class PolylineExtension
    {
        /// <summary>
        /// Splits the polygon with the cut line and returns the first part when its centroid lies on the side given by <paramref name="sign"/>, otherwise the second part.
        /// </summary>
        public static SP_Polyline getNearPolygon(this SP_Polyline pl, CutLine l,bool leftDir, double nearestArea, int sign)
        {
            // Fewer than two pieces come back when divideIntoTwoNew swallows a Teigha exception
            // from a trim, and the outline is then returned unchanged.
            var lstGenClps = pl.divideIntoTwoNew(l);
           
            if (lstGenClps.Count < 2)
            {
                //dont make another polygon if only one closed object
                return pl;
            }
            //get the first, second polygon and get their centers back
            SP_Polyline f = lstGenClps[0];
            var fArea = f.Area;
            SP_Polyline s = lstGenClps[1];
            double sArea = s.Area;
            Point3d fP = f.Centroid();
            Point3d sP = s.Centroid();
            double fValue = l.GetSide(fP);
            double sValue = l.GetSide(sP);
            // Only the first piece's centroid decides. Math.Sign gives -1, 0 or 1, so a centroid
            // lying exactly on the line selects the second piece unless sign is 0. For example,
            // with sign 1 and fValue -3.2, fs is -1 and s is returned.
            var fs = Math.Sign(fValue);
            if (fs == sign)
            {

                var a2 = f.Area;
                return f;
            }
            else 
            {

                var a1 = f.Area;
                return s;
            }
        }
        /// <summary>
        /// Divide Polygon <paramref name="originalPolyline"/> by intersection with Polyline <paramref name="intersectingPolyline"/>
        /// </summary>
        /// <param name="originalPolyline"></param>
        /// <param name="intersectingPolyline"></param>
        /// <returns></returns>
        public static List<Polyline> divideIntoGPT(this Polyline originalPolyline, Polyline intersectingPolyline)
        {
            List<Polyline> resultPolylines = new List<Polyline>();
           
            Point3dCollection intersectionPoints = new Point3dCollection();
            // ExtendThis extends the cutting polyline, not the outline, so a cut that stops short
            // of the outline still gives crossings on it.
            intersectingPolyline.IntersectWith(originalPolyline, Intersect.ExtendThis, intersectionPoints, IntPtr.Zero, IntPtr.Zero);

            Polyline polylinePart1 = new Polyline();
            Polyline polylinePart2 = new Polyline();
            Polyline currentPolyline = polylinePart1;

            // The vertices of the original outline go in order into the current piece; each
            // crossing on the segment after a vertex ends that piece there and starts the other one
            // from it, so the pieces lie on either side of the cut. Original vertex order is kept
            // inside each piece.
            for (int i = 0; i < originalPolyline.NumberOfVertices; i++)
            {
                Point3d vertex1 = originalPolyline.GetPoint3dAt(i);
                currentPolyline.AddVertexAt(currentPolyline.NumberOfVertices, vertex1.toPoint2D(), 0, 0, 0);

                // Each crossing is mapped to a segment by flooring its parameter on the outline,
                // so crossings at 1.3 and 1.8 both belong to the segment after vertex 1 and are
                // taken nearest first. A square v0..v3 cut through segments 0 and 2 at A and B
                // gives part1 = v0, A, B, v3 and part2 = A, v1, v2, B. With four crossings the
                // lists alternate, so one list can gather stretches that are not next to each
                // other.
                foreach (Point3d crossing in intersectionPoints.Cast<Point3d>().Where(c => Math.Floor(originalPolyline.GetParameterAtPoint(originalPolyline.GetClosestPointTo(c, false))) == i).OrderBy(c => c.DistanceTo(vertex1)))
                {
                    // A crossing that sits on the vertex is not repeated in the piece being ended,
                    // but it still starts the other piece.
                    if (crossing.DistanceTo(vertex1) >= Tolerance.Global.EqualPoint)
                        currentPolyline.AddVertexAt(currentPolyline.NumberOfVertices, crossing.toPoint2D(), 0, 0, 0);
                    currentPolyline = (currentPolyline == polylinePart1 ? polylinePart2 : polylinePart1);
                    currentPolyline.AddVertexAt(currentPolyline.NumberOfVertices, crossing.toPoint2D(), 0, 0, 0);
                }
            }
            // The pieces are closed as the outline is, each across the cut. A piece with fewer
            // than two vertices is dropped, so the result may hold zero, one or two pieces.
            polylinePart1.Closed = polylinePart2.Closed = originalPolyline.Closed;
            if (polylinePart1.NumberOfVertices > 1) resultPolylines.Add(polylinePart1);
            if (polylinePart2.NumberOfVertices > 1) resultPolylines.Add(polylinePart2);
            return resultPolylines;
        }

        public static List<SP_Polyline> divideIntoTwoNew(this SP_Polyline pl1, CutLine line)
        {
            List<ModelPoint> colPoints = new List<ModelPoint>();
            var results = new List<SP_Polyline>();
            Polyline pl = AutocadConverter.ModelToPolyline(pl1, pl1.IsClockwise());
            try
            {
                // The cut line goes through LongLine and ExtendLineInBothDirections against pl
                // before crossings are searched. The Line is disposed right after the search, and
                // only the crossing points are kept.
                Line l1 = AutocadConverter.LongLine(line);
                l1 = (Line)AutocadConverter.ExtendLineInBothDirections(l1, pl);
                Line l = l1;
                try
                {
                    colPoints = pl.InterceptPointsWithPolyline(l1, true);
                }
                finally
                {
                    if (l != null) l.Dispose();
                }
                List<ModelPoint>.Enumerator enumerator = colPoints.GetEnumerator();
                try
                {
                    while (enumerator.MoveNext())
                    {
                        ModelPoint current = enumerator.Current;
                        Point3d newPnt = pl.GetClosestPointTo(new Point3d(current.x, current.y, current.Z), true);
                        double diff = pl.GetParameterAtPoint(newPnt);
                        // A whole-number parameter means the crossing sits exactly on a vertex:
                        // 2.0 is vertex 2, while 2.0001 is inside segment 2. Only those exact hits
                        // go to RemoveVertexAt, and its returned polyline is not used here.
                        if (diff % 1.0 == 0.0)
                        {
                            Polyline temp = pl.RemoveVertexAt(new Point3d(current.x, current.y, 0.0));
                        }
                    }
                }
                finally
                {
                    enumerator.Dispose();
                }
                Polyline part1 = new Polyline();
                try
                {
                    int index1 = 0;
                    int index2 = 0;
                    Point3d start1 = default(Point3d);
                    Point3d start2 = default(Point3d);
                    // With one crossing, both ends of the cut segment are that point. Otherwise
                    // start1 is the cut line's own start, and start2 comes from GetNearestPoint
                    // among crossings at least 0.1 away from it. When no crossing qualifies,
                    // including when the crossing list is empty, start2 falls back to start1.
                    if (colPoints.Count == 1)
                    {
                        start1 = new Point3d(colPoints[0].x, colPoints[0].y, colPoints[0].Z);
                        start2 = new Point3d(colPoints[0].x, colPoints[0].y, colPoints[0].Z);
                    }
                    else
                    {
                        start1 = line.SP_StartPoint;
                        Point3dCollection pnts = new Point3dCollection();
                        foreach (ModelPoint current2 in colPoints)
                        {
                            if (start1.DistanceTo(new Point3d(current2.x, current2.y, current2.Z)) >= 0.1)
                            {
                                pnts.Add(new Point3d(current2.x, current2.y, current2.Z));
                            }
                        }
                        if (pnts.Count > 0) start2 = pnts.GetNearestPoint(start1);
                        else start2 = start1;
                    }
                    part1.AddVertexAt(part1.NumberOfVertices, start1.toPoint2D(), 0.0, 0.0, 0.0);
                    part1.AddVertexAt(part1.NumberOfVertices, start2.toPoint2D(), 0.0, 0.0, 0.0);
                    // Both ends are projected onto the two-vertex part1 and then onto pl, and
                    // their parameters on pl give the segment each end lies on.
                    start1 = part1.GetClosestPointTo(start1, false);
                    start2 = part1.GetClosestPointTo(start2, false);
                    Point3d onPolyline = pl.GetClosestPointTo(start1, false);
                    double par1 = pl.GetParameterAtPoint(onPolyline);
                    onPolyline = pl.GetClosestPointTo(start2, false);
                    double par2 = pl.GetParameterAtPoint(onPolyline);
                    // Flooring the smaller and the larger parameter orders the two segments, e.g.
                    // par1 = 2.7 and par2 = 0.4 give index1 = 0 and index2 = 2.
                    index1 = (int)Math.Floor(Math.Min(par1, par2));
                    index2 = (int)Math.Floor(Math.Max(par1, par2));
                    // A Teigha exception in either trim is swallowed. results then holds no piece,
                    // or only the first one if the second trim failed, and getNearPolygon falls
                    // back to the original outline.
                    try
                    {
                        // The first piece is built by TrimPolylineBetween from index1 to index2
                        // with part1. The second runs from index2 back to index1 with part1
                        // reversed, so the cut edge is supplied in the opposite direction.
                        Polyline r1 = TrimPolylineBetween(pl, index1, index2, part1);
                        try
                        {
                            // Each piece is forced closed before conversion. The Teigha object is
                            // disposed in finally, so only the SP_Polyline added to results
                            // outlives it.
                            r1.Closed = true;
                            results.Add(r1.ConvertPolylineToSPPolyline());
                        }
                        finally
                        {
                            if (r1 != null) r1.Dispose();
                        }
                        part1.ReverseCurve();
                        Polyline r2 = TrimPolylineBetween(pl, index2, index1, part1);
                        try
                        {
                            r2.Closed = true;
                            results.Add(r2.ConvertPolylineToSPPolyline());
                        }
                        finally
                        {
                            if (r2 != null) r2.Dispose();
                        }
                    }
                    catch (Teigha.Runtime.Exception)
                    {
                    }
                }
                finally
                {
                    if (part1 != null) part1.Dispose();
                }
            }
            finally
            {
                if (pl != null) pl.Dispose();
            }
            // pl and part1 have already been disposed by the enclosing finally blocks when results
            // is returned.
            return results;
        }
    }
}
