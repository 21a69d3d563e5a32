/*
 * Splits a polyline into two pieces along a cutting line or cutting polyline. Each overload finds
 * where the cutter crosses the polyline, turns those crossings into vertex indices of the
 * polyline, and calls TrimPolylineBetween twice with swapped indices, reversing the cutter in
 * between. Only exactly two crossings produce pieces; any other count returns an empty list.
 * doesIntersect is a separate test that counts crossings with both curves extended.
 */
using System;
using System.Collections.Generic;
using CYLAVIO.Models;
using CYLAVIO.Models.Cadaster;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace CYLAVIO.Extensions
{
    public static partial class PolylineExtension
    {
        public static List<Polyline> divideIntoTwo(this Polyline pl1, Line line)
        {
            List<ModelPoint> interPnts = new List<ModelPoint>();
            List<Polyline> allPls = new List<Polyline>();

            //Zaporka pro error s teigou
            Polyline pl = (Polyline)pl1.Clone();


            //Pokud není skrz, prodluží se
            interPnts = pl.getIntersections(line, true);


            //Pokud se body napojují
            foreach (ModelPoint pntt in interPnts)
            {
                // A polyline's parameter counts segments, so a whole-number parameter means the
                // crossing sits exactly on a vertex; only those crossings reach the constructor
                // call.
                Teigha.Geometry.Point3d ppoci = pl.GetClosestPointTo(new Teigha.Geometry.Point3d(pntt.x, pntt.y, pntt.ZCoordinate), true);
                double param = pl.GetParameterAtPoint(ppoci);
                if ((Math.Floor(param) == param))
                {
                    Polyline pol = new Polyline(pl, new Teigha.Geometry.Point3d(pntt.x, pntt.y, 0));
                }
            }

            List<Polyline> reversed = new List<Polyline>();
            List<Polyline> reversed1 = new List<Polyline>();
            Polyline npl1 = new Polyline();
            Polyline npl2 = new Polyline();
            Polyline npl3 = new Polyline();


            Teigha.Geometry.Point3d p1 = new Teigha.Geometry.Point3d();
            Teigha.Geometry.Point3d p2 = new Teigha.Geometry.Point3d();



            // With no crossings, one crossing or more than two, this block is skipped and an empty
            // list is returned.
            if (interPnts.Count == 2)
            {
                p1 = new Teigha.Geometry.Point3d(interPnts[0].x, interPnts[0].y, interPnts[0].ZCoordinate);
                p2 = new Teigha.Geometry.Point3d(interPnts[1].x, interPnts[1].y, interPnts[1].ZCoordinate);
                // npl3 is a two-vertex polyline from the first crossing to the second. It is the
                // cut edge passed to TrimPolylineBetween.
                npl3.AddVertexAt(0, new Teigha.Geometry.Point2d(p1.X, p1.Y), 0, 0, 0);
                npl3.AddVertexAt(1, new Teigha.Geometry.Point2d(p2.X, p2.Y), 0, 0, 0);
                p1 = npl3.GetClosestPointTo(new Teigha.Geometry.Point3d(p1.X, p1.Y, p1.Z), true);
                double param1 = npl3.GetParameterAtPoint(p1);
                p2 = npl3.GetClosestPointTo(new Teigha.Geometry.Point3d(p2.X, p2.Y, p2.Z), true);
                double param2 = npl3.GetParameterAtPoint(p2);

                double para1 = Math.Min(param1, param2);
                double para2 = Math.Max(param1, param2);


                int sum1 = (int)Math.Floor(para1);
                int sum2 = (int)Math.Floor(para2);


                // The indices are worked out on the polyline being split. Flooring a parameter
                // gives the index of the vertex that starts the segment holding the crossing. For
                // example, parameters 3.7 and 1.4 give para1 = 1.4 and para2 = 3.7, so sum1 = 1
                // and sum2 = 3.
                Teigha.Geometry.Point3d p3 = pl.GetClosestPointTo(p1, true);
                param1 = pl.GetParameterAtPoint(p3);
                Teigha.Geometry.Point3d p4 = pl.GetClosestPointTo(p2, true);
                param2 = pl.GetParameterAtPoint(p4);
                para1 = Math.Min(param1, param2);
                para2 = Math.Max(param1, param2);
                sum1 = (int)Math.Floor(para1);
                sum2 = (int)Math.Floor(para2);

                try
                {
                    // The first piece runs from index sum1 to sum2. Its closed flag is cleared and
                    // its direction is flipped before it is stored.
                    npl1 = TrimPolylineBetween(pl, sum1, sum2, npl3);
                    npl1.Closed = false;
                    npl1.ReverseCurve();
                    allPls.Add(npl1);

                    // Reversing npl3 before the second call means that call gets the cut edge with
                    // its ends swapped, matching the swapped start and end indices.
                    npl3.ReverseCurve();

                    npl2 = TrimPolylineBetween(pl, sum2, sum1, npl3);
                    npl2.Closed = false;
                    npl2.ReverseCurve();
                    allPls.Add(npl2);
                }
                catch (Teigha.Runtime.Exception ex)
                {

                }
            }
            return allPls;
        }


        /// <summary>
        /// Returns true only when the two curves, both extended, meet in at least two points. A
        /// single touching point gives false.
        /// </summary>
        public static bool doesIntersect(this Polyline pl1, Polyline pl2)
        {
            bool intersects = false;
            Point3dCollection intPoints = new Point3dCollection();
            pl1.IntersectWith(pl2, Intersect.ExtendBoth, intPoints, IntPtr.Zero, IntPtr.Zero);
            if (intPoints.Count > 1) intersects = true;
            return intersects;
        }


        /// <summary>
        /// pl1 is the shape being split and spl is the cutter. extend is passed on to the first
        /// intersection search.
        /// </summary>
        public static List<SP_Polyline> divideIntoTwo(this SP_Polyline pl1, SP_Polyline spl, bool extend = true)
        {
            List<ModelPoint> interPnts = new List<ModelPoint>();
            List<SP_Polyline> allSpls = new List<SP_Polyline>();

            //Zaporka pro error s teigou
            Polyline pl = spl.getPolyline(true);
            Polyline pl0 = pl1.getPolyline(true);


            //Pokud není skrz, prodluží se
            interPnts = pl0.getIntersections(pl, extend);
            // With fewer than two crossings, the search is repeated with true as the second
            // argument. When extend is already true, the same call simply runs again.
            if (interPnts.Count <= 1) interPnts = pl0.getIntersections(pl, true);


            //Pokud se body napojují
            foreach (ModelPoint pntt in interPnts)
            {
                Teigha.Geometry.Point3d ppoci = pl0.GetClosestPointTo(new Teigha.Geometry.Point3d(pntt.x, pntt.y, pntt.ZCoordinate), true);
                double param = pl0.GetParameterAtPoint(ppoci);
                if ((Math.Floor(param) == param))
                {
                    Polyline pol = new Polyline(pl0, new Teigha.Geometry.Point3d(pntt.x, pntt.y, 0));
                }
            }

            if (interPnts.Count == 2)
            {
                foreach (ModelPoint pntt in interPnts)
                {
                    Teigha.Geometry.Point3d ppoci = pl.GetClosestPointTo(new Teigha.Geometry.Point3d(pntt.x, pntt.y, pntt.ZCoordinate), true);
                    double param = pl.GetParameterAtPoint(ppoci);
                    // Only crossings that fall between the cutter's vertices pass this test,
                    // meaning their fractional part exceeds 0.0001. A parameter of 2.00005 counts
                    // as on a vertex and is skipped.
                    if ((Math.Floor(param) != param))
                        if (Math.Abs(Math.Floor(param) - param) > 0.0001)
                        {
                            Polyline pol = new Polyline(pl, new Teigha.Geometry.Point3d(pntt.x, pntt.y, 0));
                        }
                }


                Teigha.Geometry.Point3d p1 = new Teigha.Geometry.Point3d();
                Teigha.Geometry.Point3d p2 = new Teigha.Geometry.Point3d();

                p1 = new Teigha.Geometry.Point3d(interPnts[0].x, interPnts[0].y, interPnts[0].ZCoordinate);
                p2 = new Teigha.Geometry.Point3d(interPnts[1].x, interPnts[1].y, interPnts[1].ZCoordinate);

                // The crossings are first snapped onto the cutter. They are then projected onto
                // pl0 to get the vertex indices used for trimming, as in the Line overload.
                p1 = pl.GetClosestPointTo(new Teigha.Geometry.Point3d(p1.X, p1.Y, p1.Z), true);
                double param1 = pl.GetParameterAtPoint(p1);
                p2 = pl.GetClosestPointTo(new Teigha.Geometry.Point3d(p2.X, p2.Y, p2.Z), true);
                double param2 = pl.GetParameterAtPoint(p2);

                double para1 = Math.Min(param1, param2);
                double para2 = Math.Max(param1, param2);


                int sum1 = (int)Math.Floor(para1);
                int sum2 = (int)Math.Floor(para2);


                Teigha.Geometry.Point3d p3 = pl0.GetClosestPointTo(p1, true);
                param1 = pl0.GetParameterAtPoint(p3);
                Teigha.Geometry.Point3d p4 = pl0.GetClosestPointTo(p2, true);
                param2 = pl0.GetParameterAtPoint(p4);
                para1 = Math.Min(param1, param2);
                para2 = Math.Max(param1, param2);
                sum1 = (int)Math.Floor(para1);
                sum2 = (int)Math.Floor(para2);


                try
                {
                    // Each trimmed piece is wrapped in a new SP_Polyline before the intermediate
                    // Teigha polyline is disposed. The variable npl1 is then reused for the second
                    // piece.
                    Polyline npl1 = TrimPolylineBetween(pl0, sum1, sum2, pl);
                    npl1.Closed = false;
                    npl1.ReverseCurve();
                    SP_Polyline pl11 = new SP_Polyline(npl1);
                    allSpls.Add(pl11);
                    npl1.Dispose();

                    // Reversing the cutter here affects the local polyline taken from spl, not
                    // pl0.
                    pl.ReverseCurve();

                    npl1 = TrimPolylineBetween(pl0, sum2, sum1, pl);
                    npl1.Closed = false;
                    npl1.ReverseCurve();
                    SP_Polyline pl12 = new SP_Polyline(npl1);
                    allSpls.Add(pl12);
                    npl1.Dispose();

                }
                catch (Teigha.Runtime.Exception ex)
                {

                }
            }
            // pl0 is disposed on every path, including when no pieces are produced or when a trim
            // throws.
            pl0.Dispose();
            return allSpls;
        }
    }
}
