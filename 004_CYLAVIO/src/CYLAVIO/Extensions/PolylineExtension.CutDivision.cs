/*
 * Cuts a polyline in two along a cut line, with one overload for the SP_Polyline model and one for
 * Teigha Polyline entities. Each overload finds where the cut line crosses the polyline and
 * inserts those crossings as vertices. When there are exactly two crossings, it builds a two-point
 * segment between them. TrimPolylineBetween is then called twice with the polyline, the floored
 * crossing positions and that segment, and the segment is reversed between the calls. Each piece
 * is closed and given colour index 170; any other number of crossings gives an empty list.
 */
using CYLAVIO.Models;
using CYLAVIO.Models.Cadaster;
using System;
using System.Collections.Generic;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace CYLAVIO.Extensions
{
    public static partial class PolylineExtension
    {
        /// <summary>
        /// Splits a polyline into two based on a cutLine
        /// </summary>
        public static List<SP_Polyline> divideIntoTwo(this SP_Polyline pl1, CutLine line)
        {
            List<ModelPoint> pnts = new(); //List to store points of intersection
            List<SP_Polyline> polylines = new(); //List to store divided polylines

            // The converted polyline is disposed when the method returns, and vertices are
            // inserted into it in place below, so the caller's SP_Polyline is not changed.
            using var spline = pl1.convertToAcadPolyline(true); //Converted polyline to AcDbPolyline for processing
            using (var cutLine = line.convertToAcadLine()) //Converted cutLine to AcDbLine for processing
            {
                // Crossings are found before any vertex is inserted, so they are measured against
                // the unmodified shape.
                pnts = spline.calculateIntersections(line.convertToAcadLine(), true); //Calculate intersection points between the original polyline and the cutLine
            }
            #region Add intersection points as vertices

            foreach (ModelPoint pnt in pnts)
            {
                Point3d pointToCheck = spline.getClosePointTo(new Point3d(pnt.x, pnt.y, pnt.Z), true);
                double distance = spline.getDistAtPoint(pointToCheck);

                // A vertex is inserted only when the value at the nearest point has a fractional
                // part, so a crossing whose value is already a whole number adds no vertex.
                if (Math.Floor(distance) != distance)
                {
                    Polyline polyline1 = spline.addVertexAt(new Point3d(pnt.x, pnt.y, 0));
                }
            }
            #endregion

            #region Split polyline with points of intersection            

            using Polyline polyline2 = new();
            Point3d point1 = new();
            Point3d point2 = new();
            // One crossing, or three or more, skips the split entirely and returns an empty list.
            if (pnts.Count == 2)
            {
                point1 = new Point3d(pnts[0].x, pnts[0].y, pnts[0].Z);
                point2 = new Point3d(pnts[1].x, pnts[1].y, pnts[1].Z);

                // This two-vertex polyline is the cut segment that both pieces share as their
                // closing edge.
                polyline2.AddVertexAt(0, point1.toPoint2D(), 0, 0, 0);
                polyline2.AddVertexAt(1, point2.toPoint2D(), 0, 0, 0);

                point1 = polyline2.getClosePointTo(point1, true);
                double param1 = polyline2.getDistAtPoint(point1);
                point2 = polyline2.getClosePointTo(point2, true);
                double param2 = polyline2.getDistAtPoint(point2);

                double min = Math.Min(param1, param2);
                double max = Math.Max(param1, param2);

                int index1 = (int)Math.Ceiling(min);
                int index2 = (int)Math.Ceiling(max);

                // Positions are measured on the polyline after the vertex inserts, so they reflect
                // the inserted vertices.
                Point3d closePoint = spline.getClosePointTo(point1, true);
                param1 = spline.getDistAtPoint(closePoint);
                closePoint = spline.getClosePointTo(point2, true);
                param2 = spline.getDistAtPoint(closePoint);

                min = Math.Min(param1, param2);
                max = Math.Max(param1, param2);

                // Flooring after min/max keeps index1 at or below index2; for example, positions
                // 3.7 and 1.4 give min 1.4 and max 3.7, so index1 = 1 and index2 = 3.
                index1 = (int)Math.Floor(min);
                index2 = (int)Math.Floor(max);

                // A Teigha exception from either trim is swallowed, so the list may end up with
                // zero or one piece instead of two.
                try
                {
                    using (Polyline polyline3 = TrimPolylineBetween(spline, index1, index2, polyline2))
                    {
                        polyline3.ColorIndex = 170;
                        polyline3.Closed = true;
                        // The piece is converted back to SP_Polyline before the using block
                        // disposes the Teigha entity.
                        polylines.Add(polyline3.convertToPolyline());
                    }
                    // Reversing the segment makes it run from the second crossing back to the
                    // first, matching the swapped indices in the next call.
                    polyline2.ReverseCurve();
                    using (Polyline polyline4 = TrimPolylineBetween(spline, index2, index1, polyline2))
                    {
                        polyline4.ColorIndex = 170;
                        polyline4.Closed = true;
                        polylines.Add(polyline4.convertToPolyline());
                    }
                }
                catch (Teigha.Runtime.Exception)
                {
                }
            }

            #endregion
            // The result holds two pieces only when there were exactly two crossings and both
            // trims succeeded.
            return polylines;
        }


        /// <summary>
        /// Divides a polyline into two polylines based on a cutLine
        /// </summary>
        public static List<Polyline> divideIntoTwo(this Polyline pl1, CutLine cl)
        {
            List<ModelPoint> pnts = new(); //List to store points of intersection
            List<Polyline> polylines = new(); //List to store divided polylines

            // The clone is never disposed here, and the pieces built from it are returned as live
            // entities, so disposing them falls to the caller.
            Polyline polyline = pl1.Clone() as Polyline; //Copy the polyline so the original stays unchanged
            using Line line = cl.convertToAcadLine(); //Convert cutLine into acadLine

            // Crossings come from the clone before vertex insertion, as in the SP_Polyline
            // overload.
            pnts = polyline.calculateIntersections(line, true); //Calculate intersection points between the original polyline and the cutLine
            #region Add intersection points as vertices
            foreach (ModelPoint pnt in pnts)
            {
                Point3d pointToCheck = polyline.getClosePointTo(new Point3d(pnt.x, pnt.y, pnt.Z), true);
                double distance = polyline.getDistAtPoint(pointToCheck);

                // As above, a vertex is inserted only where the value at the nearest point is not
                // a whole number.
                if (Math.Floor(distance) != distance)
                {
                    Polyline polyline1 = polyline.addVertexAt(new Point3d(pnt.x, pnt.y, 0));
                }
            }
            #endregion

            List<Polyline> polyline1s = new List<Polyline>();
            List<Polyline> polyline2s = new List<Polyline>();

            Polyline polyline2 = new(); //Polyline along the cut between the intersection points
            Polyline polyline3 = new();

            #region Split polyline at points of intersection 
            // Any count other than two returns an empty list.
            if (pnts.Count == 2)
            {
                Point3d point1 = new();
                Point3d point2 = new();

                point1 = new Point3d(pnts[0].x, pnts[0].y, pnts[0].Z);
                point2 = new Point3d(pnts[1].x, pnts[1].y, pnts[1].Z);

                polyline2.AddVertexAt(0, point1.toPoint2D(), 0, 0, 0);
                polyline2.AddVertexAt(1, point2.toPoint2D(), 0, 0, 0);

                point1 = polyline2.getClosePointTo(point1, true);
                double dist1 = polyline2.getDistAtPoint(point1);
                point2 = polyline2.getClosePointTo(point2, true);
                double dist2 = polyline2.getDistAtPoint(point2);

                double minDist = Math.Min(dist1, dist2);
                double maxDist = Math.Max(dist1, dist2);

                int index1 = (int)Math.Ceiling(minDist);
                int index2 = (int)Math.Ceiling(maxDist);

                Point3d closePoint = polyline.getClosePointTo(point1, true);
                dist1 = polyline.getDistAtPoint(closePoint);
                closePoint = polyline.getClosePointTo(point2, true);
                dist2 = polyline.getDistAtPoint(closePoint);

                minDist = Math.Min(dist1, dist2);
                maxDist = Math.Max(dist1, dist2);

                // The floored min/max positions pick the vertex indices between which the clone is
                // trimmed on each side of the cut.
                index1 = (int)Math.Floor(minDist);
                index2 = (int)Math.Floor(maxDist);

                try
                {
                    // Pieces are added without conversion or disposal, unlike the SP_Polyline
                    // overload.
                    Polyline polyline3_ = TrimPolylineBetween(polyline, index1, index2, polyline2);
                    polyline3_.ColorIndex = 170;
                    polyline3_.Closed = true;
                    polylines.Add(polyline3_);
                    // The segment is reversed so the second piece closes along it in the opposite
                    // direction.
                    polyline2.ReverseCurve();
                    Polyline polyline4 = TrimPolylineBetween(polyline, index2, index1, polyline2);
                    polyline4.ColorIndex = 170;
                    polyline4.Closed = true;
                    polylines.Add(polyline4);

                }
                catch (Teigha.Runtime.Exception)
                {
                }
            }
            #endregion
            // If a trim threw, the list holds fewer than two pieces.
            return polylines;
        }
    }
}
