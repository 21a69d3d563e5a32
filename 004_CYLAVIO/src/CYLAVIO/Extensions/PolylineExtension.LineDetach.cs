/*
 * Finds a straight cut that takes a requested area off a parcel outline by moving a cutting line
 * and measuring again. Both detach methods first move the line to the parcel centre and use the
 * side of a reference point p to choose a piece. They then loop: measure the chord where the line
 * crosses a working clone, shift the line by the area shortfall divided by that chord, and measure
 * the piece on p's side again with getNearPolygon. The first method then splits copies of the
 * parcel at the final line and returns both pieces. The second returns only the last line that
 * crossed the outline.
 */
using LanlaZa.EditorInput;
using CYLAVIO.Models.Cadaster;
using System;
using System.Collections.Generic;
using System.Linq;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace CYLAVIO.Extensions
{
    public static partial class PolylineExtension
    {
        /// <summary>
        /// Searches for a cut line whose piece on p's side has an area within precision of area,
        /// then returns a list with two pieces. If either piece can't be built, the list holds the
        /// untouched parcel followed by null.
        /// </summary>
        public static List<SP_Polyline> detachPolygonAreaByLine(this SP_Polyline pl11, CutLine ll, double area, Point3d p, double precision = 0.01)
        {
            Editor ed = SPApplication.ActiveApplication.ActiveDocument.Editor;
            List<SP_Polyline> res = new List<SP_Polyline>();
            int maxIter = 200;

            // The clone is used only for intersection tests inside the loop and is disposed in the
            // finally block, so pl11 itself is not touched by them.
            Polyline pll = pl11.Clone(SPApplication.Copy) as Polyline;
            try
            {
                bool isfound = false;

                double prec = precision;
                Point3d center = pl11.GetCenter();
                Point3d p0 = ll.GetStartPoint();
                Vector3d dir = p0.GetVectorTo(center);
                // ll is passed through MoveTo, from its own start point to the parcel centre,
                // before the search starts, so every step is measured from the centre.
                ll = ll.MoveTo(p0, center) as CutLine;
                // The sign of p's distance from the line fixes the side that stays the target for
                // the whole search: a positive value sets iscol and is passed on as the side sign
                // to getNearPolygon.
                double sargn = ll.GetSignedDistanceTo(p);
                bool iscol = false;
                if (sargn == Math.PI) sargn = -sargn;

                if (sargn > 0) iscol = true;
                else iscol = false;

                int sameCount = 0;
                double maxArea = 0;
                double newArea = 0;
                double prevArea = 0;
                double deltanew = 0;
                // The starting area is the area of the piece on p's side of the centred line,
                // before any shift.
                using (SP_Polyline npl = pl11.getNearPolygon(ll, iscol, area, (int)Math.Sign(sargn)))
                {
                    maxArea = npl.Area;
                }

                int iter = 0;
                double length = 1;

                // The loop ends on a match within prec, after more than 10 iterations whose area
                // equals the one before (counted in total, never reset), or once iter passes
                // maxIter, so it runs at most 201 times.
                while (true)
                {
                    iter++;
                    Point3dCollection p3dc = new Point3dCollection();
                    using (Line ll1 = ll.Clone(SPApplication.Copy) as Line)
                    {
                        pll.IntersectWith(ll1, Intersect.ExtendThis, p3dc, IntPtr.Zero, IntPtr.Zero);
                    }

                    p3dc = p3dc.Distinct();
                    prevArea = maxArea;
                    // The chord length is updated whenever at least two distinct crossings are
                    // found. Otherwise the previous length is kept, which is 1 on the first pass.
                    if (p3dc.Count >= 2)
                    {
                        length = p3dc.GetLength();
                    }
                    // This is a linear step that treats the piece as growing by about chord length
                    // times shift. For example, with area 500, maxArea 450 and chord 25, deltanew
                    // is (500 - 450) / 25 = 2.
                    deltanew = (area - maxArea) / length;

                    // For each side the shift goes in the opposite direction, so a positive
                    // shortfall moves the line the same way relative to p.
                    if (iscol) ll = ll.Move(deltanew); else ll = ll.Move(-deltanew);
                    p3dc = new Point3dCollection();
                    using (Line ll2 = ll.Clone(SPApplication.Copy) as Line)
                    {
                        pll.IntersectWith(ll2, Intersect.ExtendThis, p3dc, IntPtr.Zero, IntPtr.Zero);
                    }
                    p3dc = p3dc.Distinct();
                    // With fewer than two crossings after the shift, the line has left the parcel,
                    // so the step is flipped and doubled and applied. The line therefore ends up
                    // one step from where it started, on the other side.
                    if (p3dc.Count < 2)
                    {
                        deltanew *= -2;
                        if (iscol) ll = ll.Move(deltanew); else ll = ll.Move(-deltanew);
                    }
                    p3dc = new Point3dCollection();
                    using (Line ll3 = ll.Clone(SPApplication.Copy) as Line)
                    {
                        pll.IntersectWith(ll3, Intersect.ExtendThis, p3dc, IntPtr.Zero, IntPtr.Zero);
                    }
                    p3dc = p3dc.Distinct();
                    // If there are still fewer than two crossings, the area is not re-measured and the
                    // loop runs again from this line position. Only maxIter bounds this path.
                    if (p3dc.Count < 2)
                    {
                        if (iter > maxIter)
                        {
                            break;
                        }
                        else continue;
                    }
                    // The new piece is measured on pl11 with the same side sign, so maxArea always
                    // refers to p's side.
                    SP_Polyline df = pl11.getNearPolygon(ll, iscol, area, (int)Math.Sign(sargn));
                    maxArea = df.Area;
                    newArea = maxArea;

                    // An exact repeat of the previous area means the step made no progress, for
                    // example when getNearPolygon returns the whole parcel.
                    if (newArea == prevArea) { sameCount++; }
                    if (sameCount > 10)
                    {
                        isfound = false;
                        break;
                    }
                    if (Math.Abs(maxArea - area) <= prec)
                    {
                        break;
                    }
                    if (iter > maxIter) { break; }
                }

                SP_Polyline nearPl1 = null;
                SP_Polyline nearPl2 = null;
                if (isfound == false)
                {
                    // Two separate copies are split so that each piece is built from its own
                    // parcel copy.
                    SP_Polyline p1 = pl11.Clone(SPApplication.Copy) as SP_Polyline;
                    SP_Polyline p2 = pl11.Clone(SPApplication.Copy) as SP_Polyline;
                    nearPl1 = p1.getNearPolygon(ll, iscol, area, (int)Math.Sign(sargn));
                    if (nearPl1 != null)
                    {
                        nearPl1 = nearPl1.Clone(SPApplication.Copy) as SP_Polyline;
                        nearPl1.ColorIndex = 1;
                    }
                    // The second piece is asked for from the opposite side with the opposite sign,
                    // and its target is the rest of the parcel area.
                    nearPl2 = p2.getNearPolygon(ll, !iscol, p2.Area - area, (int)Math.Sign(-sargn));
                    if (nearPl2 != null)
                    {
                        nearPl2 = nearPl2.Clone(SPApplication.Copy) as SP_Polyline;
                        nearPl2.ColorIndex = 1;
                    }

                    if (nearPl1 != null && nearPl2 != null)
                    {

                        double area1 = nearPl1.Area;
                        double diff1 = area1 - area;

                        // diff1 is signed, so any first piece not larger than area plus prec goes
                        // first. With area 500, a piece of 480 gives -20 and is listed first,
                        // while 520 gives 20 and is listed second.
                        if (diff1 <= prec) { 
                            res.Add(nearPl1); res.Add(nearPl2); 
                        }
                        else
                        {
                            res.Add(nearPl2); res.Add(nearPl1);
                        }
                    }
                    else
                    {
                        res.Add(pl11);
                        res.Add(null);
                    }
                    
                }
            }
            finally
            {
                if (pll != null) pll.Dispose();
            }
            return res;
        }


        /// <summary>
        /// Runs the same search as detachPolygonAreaByLine but returns only the cut line. No pieces
        /// are built.
        /// </summary>
        public static CutLine detachPolygonAreaByLineOnly(this SP_Polyline pl11, CutLine ll, double area, Point3d p, double precision = 0.01)
        {
            Editor ed = SPApplication.ActiveApplication.ActiveDocument.Editor;
            List<SP_Polyline> res = new List<SP_Polyline>();
            int maxIter = 200;
            CutLine rres = null;

            Polyline pll = pl11.Clone(SPApplication.Copy) as Polyline;
            try
            {
                bool isfound = false;

                double prec = precision;
                Point3d center = pl11.GetCenter();
                Point3d p0 = ll.GetStartPoint();
                Vector3d dir = p0.GetVectorTo(center);
                ll = ll.MoveTo(p0, center) as CutLine;
                // As in the first method, the sign of p's distance picks the target side and stays
                // fixed for the whole search.
                double sargn = ll.GetSignedDistanceTo(p);
                bool iscol = false;
                if (sargn == Math.PI) sargn = -sargn;

                if (sargn > 0) iscol = true;
                else iscol = false;

                int sameCount = 0;
                double maxArea = 0;
                double newArea = 0;
                double prevArea = 0;
                double deltanew = 0;
                using (SP_Polyline npl = pl11.getNearPolygon(ll, iscol, area, (int)Math.Sign(sargn)))
                {
                    maxArea = npl.Area;
                }

                int iter = 0;
                double length = 1;

                while (true)
                {
                    iter++;
                    Point3dCollection p3dc = new Point3dCollection();
                    using (Line ll1 = ll.Clone(SPApplication.Copy) as Line)
                    {
                        pll.IntersectWith(ll1, Intersect.ExtendThis, p3dc, IntPtr.Zero, IntPtr.Zero);
                    }

                    p3dc = p3dc.Distinct();
                    prevArea = maxArea;
                    if (p3dc.Count >= 2)
                    {
                        length = p3dc.GetLength();
                    }
                    // The same linear step is used: the area shortfall divided by the current
                    // chord length, which stays 1 until two distinct crossings are found.
                    deltanew = (area - maxArea) / length;

                    if (iscol) ll = ll.Move(deltanew); else ll = ll.Move(-deltanew);
                    p3dc = new Point3dCollection();
                    using (Line ll2 = ll.Clone(SPApplication.Copy) as Line)
                    {
                        pll.IntersectWith(ll2, Intersect.ExtendThis, p3dc, IntPtr.Zero, IntPtr.Zero);
                    }
                    p3dc = p3dc.Distinct();
                    // Leaving the parcel flips and doubles the step, so the line comes to rest one
                    // step from its last position, on the other side.
                    if (p3dc.Count < 2)
                    {
                        deltanew *= -2;
                        if (iscol) ll = ll.Move(deltanew); else ll = ll.Move(-deltanew);
                    }
                    p3dc = new Point3dCollection();
                    using (Line ll3 = ll.Clone(SPApplication.Copy) as Line)
                    {
                        pll.IntersectWith(ll3, Intersect.ExtendThis, p3dc, IntPtr.Zero, IntPtr.Zero);
                    }
                    p3dc = p3dc.Distinct();
                    if (p3dc.Count < 2)
                    {
                        if (iter > maxIter)
                        {
                            break;
                        }
                        else continue;
                    }
                    // This keeps the last line that crossed the outline at two or more distinct
                    // points. The result stays null if no iteration got that far.
                    rres = ll;
                    SP_Polyline df = pl11.getNearPolygon(ll, iscol, area, (int)Math.Sign(sargn));
                    maxArea = df.Area;
                    newArea = maxArea;

                    // Repeats are counted over the whole search. After 11 of them the loop stops
                    // and the last valid line is returned.
                    if (newArea == prevArea) { sameCount++; }
                    if (sameCount > 10)
                    {
                        isfound = false;
                        break;
                    }
                    if (Math.Abs(maxArea - area) <= prec)
                    {
                        break;
                    }
                    if (iter > maxIter) { break; }
                }
            }
            finally
            {
                if (pll != null) pll.Dispose();
            }
            return rres;
        }
        /// <summary>
        /// Splits pl by l and returns the piece on the side given by sign. If the split yields
        /// fewer than two pieces, pl itself is returned.
        /// </summary>
        public static Polyline getNearPolygon(this Polyline pl, Line l, bool leftDir, double nearestArea, int sign)
        {
            List<Polyline> splitted = pl.Split(l);
            if(splitted.Count<2)
            {
                return pl;
            }
            else
            {
                // Only the first two pieces are looked at, even if the split yields more.
                Polyline po1 = splitted.ElementAt(0);
                Polyline po2 = splitted.ElementAt(1);
                Point3d mpo1 = po1.GetMiddlePoint();
                Point3d mpo2 = po2.GetMiddlePoint();
                double s1 = l.GetSignedDistanceTo(mpo1);
                double s2 = l.GetSignedDistanceTo(mpo2);
                // Math.Sign gives -1, 0 or 1. po1 is chosen only when its middle point's side
                // matches sign, otherwise po2 is returned, so a sign of 0 normally yields po2.
                int si = (int)Math.Sign(s1);
                if (si == sign)
                { return po1; }
                else return po2;
            }
        }
    }
}
