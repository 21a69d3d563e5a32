/*
 * Splits baselines at nearby model points and joins baselines into a polyline. devideAndAdd calls
 * populatePoints1, which uses getSlope and IsPointOnCurveGCP to project each point onto a
 * baseline. It writes the signed distance into D and the distance along the line into L, and
 * returns the points whose foot falls strictly inside the segment. The other helpers recompute or
 * shift L in place, so each call changes the ModelPoint objects it is given, and callers see D and
 * L from the latest call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Teigha.Colors;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.Runtime;

namespace CYLAVIO.Models
{
    public static class WRAPSHRINK
    {   

        /// <summary>
        /// One pass: each line shorter than limit may be replaced by two lines meeting at the
        /// candidate point with the largest D. Every other line is copied unchanged, so the output
        /// keeps input order.
        /// </summary>
        public static List<baseline> devideAndAdd(List<baseline> bsLines, List<ModelPoint> pntCol, double limit)
        {
            List<baseline> newLinesCol = new List<baseline>();
            foreach (baseline bls in bsLines)
            {
                if (bls.length < limit)
                {
                    List<ModelPoint> pntColLsLine = populatePoints1(pntCol, bls);
                    if (pntColLsLine.Count > 0)
                    {
                        // D is signed, so this picks the point farthest on the positive side of
                        // the line equation, not the nearest one.
                        ModelPoint minLPnt = pntColLsLine.OrderBy(r => r.D).LastOrDefault();
                        baseline bls1 = new baseline(bls.StartPnt, minLPnt);
                        baseline bls2 = new baseline(minLPnt, bls.EndPnt);
                        // The split is kept only if both halves come out shorter than the
                        // original; otherwise the line stays whole.
                        if (bls1.length < bls.length && bls2.length < bls.length)
                        {
                            newLinesCol.Add(bls1);
                            newLinesCol.Add(bls2);
                        }
                        else
                            newLinesCol.Add(bls);

                    }
                    else
                        newLinesCol.Add(bls);
                }
                else
                    newLinesCol.Add(bls);

            }
            return newLinesCol;
        }

        /// <summary>
        /// Expects a non-empty list, since bsls[0] is read before the loop. Ends are matched by
        /// exact coordinate equality, with no tolerance.
        /// </summary>
        public static Polyline getJoinedPolyline(List<baseline> bsls)
        {
            Polyline p = new Polyline();

            int i = 0;
            baseline baseliner1 = bsls[0];
            p.AddVertexAt(0, new Point2d(baseliner1.StartPnt.x, baseliner1.StartPnt.y), 0, 0, 0);
            // Vertices follow list order. The polyline gets the first start point, then the end of
            // each line whose end equals the start of some line in the list. Lines with no such
            // successor add nothing.
            for (i = 0; i < bsls.Count; i += 1)
            {
                baseliner1 = bsls[i];
                foreach (baseline bsls1 in bsls)
                {
                    if (baseliner1.EndPnt.x == bsls1.StartPnt.x && baseliner1.EndPnt.y == bsls1.StartPnt.y)
                    {
                        // The vertex count, not index i, decides where each matched end
                        // lands in the polyline.
                        p.AddVertexAt(p.NumberOfVertices, new Point2d(baseliner1.EndPnt.x, baseliner1.EndPnt.y), 0, 0, 0);
                        break;
                    }
                }
            }
            // Closed is set when the first and last vertex have equal coordinates; with one vertex
            // both reads hit index 0, so it counts as closed.
            p.Closed = (p.GetPoint3dAt(0) == p.GetPoint3dAt(p.NumberOfVertices!=0?p.NumberOfVertices-1:0));
            return p;
        }

        /// <summary>
        /// Returns only points whose projected foot lies on the segment and more than 0.001 from
        /// bs.point1 and bs.point2. D is written on every input point, and L is zeroed on rejected
        /// ones.
        /// </summary>
        public static List<ModelPoint> populatePoints1(List<ModelPoint> col, baseline bs)
        {
            Point3d ptOnCurve = new Point3d();
            double thisX, thisY, distance, slope, rise, run, riseSlope, pendicularSlope, px, py;
            List<ModelPoint> newCollection = new List<ModelPoint>();
            
            pendicularSlope = getSlope(bs);
            Line curve = new Line(new Point3d(bs.StartPnt.x, bs.StartPnt.y, 0.0), new Point3d(bs.EndPnt.x, bs.EndPnt.y, 0.0));

            Line _myLine = curve;
            try
            {
                foreach (ModelPoint pt1 in col)
                {
                    thisX = pt1.x;
                    thisY = pt1.y;
                    // Normalised distance to Ax+By+C=0, keeping its sign; for A=3, B=4, C=0 and
                    // point (1,1), D = 7/5 = 1.4.
                    distance = (bs.CoeffA * thisX + bs.CoeffB * thisY + bs.CoeffC) / Math.Sqrt(bs.CoeffA * bs.CoeffA + bs.CoeffB * bs.CoeffB);
                    pt1.D = distance;
                    // The point is moved back by distance along the angle from getSlope to reach
                    // its candidate foot; if the foot misses the segment, the point is dropped.
                    rise = distance * Math.Sin(pendicularSlope);
                    run = distance * Math.Cos(pendicularSlope); 
                    px = pt1.x - rise;
                    py = pt1.y - run;
                    ptOnCurve = new Point3d(px, py, 0.0);
                    if (IsPointOnCurveGCP(curve, ptOnCurve))
                    {
                        if (ptOnCurve.DistanceTo(bs.point1) > 0.001 && ptOnCurve.DistanceTo(bs.point2) > 0.001)
                        {
                            // L is measured from StartPnt to the foot, not to the point itself.
                            pt1.L = Math.Sqrt(Math.Pow(bs.StartPnt.x - px, 2) + Math.Pow(bs.StartPnt.y - py, 2));
                            newCollection.Add(pt1);
                        }
                        else
                        {
                            pt1.L = 0;
                        }
                    }
                    else
                    {
                        pt1.L = 0;
                    }
                }
            }
            finally
            {
                // _myLine is the same object as curve, so the temporary Line is disposed even when
                // a projection throws.
                _myLine?.Dispose();
            }
            return newCollection;
        }

        /// <summary>
        /// Sets L to the straight distance from StartPnt to the point itself, with no projection or
        /// filtering.
        /// </summary>
        public static void populatePointsForL(List<ModelPoint> col, baseline bs)
        {
            foreach (ModelPoint pt1 in col)
            {
                pt1.L = Math.Sqrt(Math.Pow(bs.StartPnt.x - pt1.x, 2) + Math.Pow(bs.StartPnt.y - pt1.y, 2));
            }
        }

        /// <summary>
        /// Shifts every L so the first point reads zero: L values 5, 8, 12 become 0, 3, 7. An empty
        /// list throws on col[0]. The bs argument is not read.
        /// </summary>
        public static void TRimDistPointsForL(List<ModelPoint> col, baseline bs)
        {
            double maxDistOfPoints = col[0].L;
            foreach (ModelPoint pt1 in col)
            {
                pt1.L = pt1.L - maxDistOfPoints;
            }
        }

        /// <summary>
        /// Same shift as the baseline overload; the polyline argument is not read.
        /// </summary>
        public static void TRimDistPointsForL(List<ModelPoint> col, Polyline bs)
        {
            double maxDistOfPoints = col[0].L;
            foreach (ModelPoint pt1 in col)
            {
                pt1.L = pt1.L - maxDistOfPoints;
            }
        }

        /// <summary>
        /// Returns an angle in radians taken from the direction StartPnt to EndPnt; only the four
        /// diagonal quadrants give a nonzero result.
        /// </summary>
        public static double getSlope(baseline bs)
        {
            double slope;
            double pslope = 0.0;
            double psin;

            double deltax = bs.EndPnt.x - bs.StartPnt.x;
            double deltay = bs.EndPnt.y - bs.StartPnt.y;

            if (deltax > 0 & deltay > 0)
            {
                // For deltax=1, deltay=1 the arctangent is about 0.785, so the result is about
                // 0.785 − 1.57 = −0.785.
                slope = deltay / deltax;
                psin = Math.Atan(slope);
                pslope = psin - (1.57);
            }
            else if (deltax < 0 & deltay < 0)
            {
                slope = deltay / deltax;
                psin = Math.Abs(Math.Atan(slope)) + 3.14;
                pslope = psin - (1.57);
            }
            else if (deltax > 0 & deltay < 0)
            {
                slope = deltay / deltax;
                psin = 1.571 - Math.Abs(Math.Atan(slope));
                pslope = psin - (1.57);
            }
            else if (deltax < 0 & deltay > 0)
            {
                slope = deltay / deltax;
                psin = 1.571 - Math.Abs(Math.Atan(slope));
                pslope = psin - (1.57);
            }
            else if (deltax == 0)
            {
                // Vertical and horizontal lines return 0, as do zero-length lines, which match no
                // branch.
                if (deltay > 0)
                {
                    slope = 0.0;
                    psin = 1.571;
                    pslope = 0.0;
                }

                if (deltay < 0)
                {
                    slope = 0.0;
                    psin = 4.72;
                    pslope = 0.0;
                }
            }
            else if (deltay == 0)
            {
                if (deltax > 0)
                {
                    slope = 0.0;
                    psin = 3.14;
                    pslope = 0.0;
                }

                if (deltax < 0)
                {
                    slope = 0.0;
                    psin = 0.0;
                    pslope = 0.0;
                }
            }

            return pslope;
        }

        /// <summary>
        /// A point counts as on the line when the closest point within the segment's bounds
        /// (extension off) is at most 0.001 away.
        /// </summary>
        public static bool IsPointOnCurveGCP(Line cv, Point3d pt)
        {

            try
            {
                Point3d p_closest = cv.GetClosestPointTo(pt, false);
                Vector3d diff = p_closest.GetVectorTo(pt);
                return !(diff.Length > 0.001);
            }
            catch
            {

                // Any exception from the geometry call is reported as not on the line.
                return false;
            }
        }
    }
}
