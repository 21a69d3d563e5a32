/*
 * Splits a polygon into a piece of a requested area and its remainder by moving a cut line step by
 * step. detachPolygonAreaGeneric starts the cut line at the polygon's start point, aimed at the
 * nearest point of a second polyline. It measures the strip cut off on the chosen side and shifts
 * the line in proportion to the area still missing. It repeats this until the area is close
 * enough, stops changing, or the pass limit is reached. It then cuts both parts from clones of the
 * polygon, orients them clockwise and caches them.
 */
using Microsoft.VisualBasic;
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
        public static List<SP_Polyline> detachPolygonAreaGeneric(this SP_Polyline pl11, SP_Polyline cutpl, double area, Teigha.Geometry.Point3d p, double precision = 0.01)
        {
            LanlaZa.EditorInput.Editor edi = SPSystem.curedoc().Editor;

            List<SP_Polyline> _out = new List<SP_Polyline>();

            // Every break on the pass limit tests w > stepMax, so the loop can run up to 201
            // passes.
            int stepMax = 200;
            bool bFind = false;
            
            // pcore is the CAD polyline that every intersection test uses; the outer finally
            // disposes it on every exit.
            Teigha.DatabaseServices.Polyline pcore = pl11.toPolyline(false);            

            try
            {
                var p2 = pl11.StartPoint;
                Teigha.Geometry.Point3d pch;
                // If the Teigha exception below is caught, this default CutLine stays as the
                // starting line.
                var ll = new Models.Cadaster.CutLine();              

                try
                {
                    using (var pd = cutpl.toPolyline(false))
                    {
                        pch =pd.GetClosestPointTo(p2, false);
                        ll = new Models.Cadaster.CutLine(p2, pch);
                    }
                }
                catch (Teigha.Runtime.Exception) { }

                double d = ll.dist(p);
                // The line is reversed only when the distance from p exactly equals the full
                // length of cutpl; d is then taken again from the reversed line.
                if (d == cutpl.Length)
                {
                    
                    {
                        ll = ll.revert();
                    }
                }


                d = ll.dist(p);

                bool bPl = true;//– n9ij od jakého pl


                // Only a distance of exactly 0.001 is raised to 0.01; any other value is used as
                // it is.
                if (d == 0.001)
                {
                    d = 0.01;
                }

                // The side flag comes from the distance to p: 25 gives false, and 20 or less gives
                // true. The same flag picks the side of every cut and the sign of every shift
                // below.
                if (d > 20)
                {
                    bPl = false;
                }
                else
                {
                    bPl = true;
                }

                int step = 0;

                var pstart = pl11.StartPoint;
                var pclip = ll.lengthPoint();

                double dst = 0.01;

                double areap = pl11.CalcArea_DP(); 
                double ratio= areap / pcore.Length;

                double areapp = 0.01;
                double tarea = 0.01;

                // Measures the strip cut from pl11 along the starting line for the target area.
                // Its area becomes dst, the first estimate the loop corrects, and the temporary
                // strip is then disposed.
                var pl =pl11.CutStripMeasure_DP(ll, bPl, area, d.ToDP());
                try
                {
                    dst = pl.CalcArea_DP();
                }
                finally
                {
                    if(pl != null) pl.Dispose();
                }

                int w = 0;
                double summ = 0.01;
                double shift = 0.01;
                while(true)
                {
                    w += 1;                                 

                    var points = new Teigha.Geometry.Point3dCollection(); //for lineline                    

                    using (var line = ll.toLine())
                    {
                        pcore.IntersectWith(line, Teigha.DatabaseServices.Intersect.OnBothOperands, points,
                               System.IntPtr.Zero, System.IntPtr.Zero);
                    }

                    

                    points = points.unique();
                    tarea = dst;


                    // summ is updated only when the line meets the polygon at least twice;
                    // otherwise the previous value is kept, which is 0.01 on the first pass. With
                    // area 100 and dst 90, that gives a shift of 1000.
                    if (points.Count > 1)
                    {
                        summ = points.summa();
                    }                                        

                    // Example: area 100, dst 90 and summ 5 give a shift of 2, so the line moves by
                    // 2 toward cutpl's points.
                    shift = (area - dst) / summ; // what is the split ratio



                    // When bPl is true the line moves by +shift, otherwise by -shift.
                    using (var plcl = cutpl.toPolyline(false))
                    {
                        if(bPl)
                        {
                            ll = ll.shiftToPoints(plcl, shift);
                        }
                        else
                        {
                            ll = ll.shiftToPoints(plcl, -shift);
                        }
                    }


                    points = new Teigha.Geometry.Point3dCollection();

                    using (var line = ll.toLine())
                    {
                        pcore.IntersectWith(line, Teigha.DatabaseServices.Intersect.OnBothOperands, points,
                               System.IntPtr.Zero, System.IntPtr.Zero);
                    }

                    points = points.unique();

                    // With a single intersection the sign is flipped twice, once in shift and once
                    // in the call. Tracing shift 2 with bPl true: shift becomes -2, and the call
                    // passes 2, so the same offset is applied a second time.
                    if (points.Count == 1)
                    {
                        shift = shift * -1;

                        using (var plcl1 = cutpl.toPolyline(false))
                        {
                            if (bPl)
                            {
                                ll = ll.shiftToPoints(plcl1, -shift);
                            }
                            else
                            {
                                ll = ll.shiftToPoints(plcl1, shift);
                            }
                        }
                    }

                    points = new Teigha.Geometry.Point3dCollection();

                    using (var line = ll.toLine())
                    {
                        pcore.IntersectWith(line, Teigha.DatabaseServices.Intersect.OnBothOperands, points,
                               System.IntPtr.Zero, System.IntPtr.Zero);

                    }

                    points = points.unique();

                                                       

                    // Unless there are exactly two distinct intersections the strip is not re-measured,
                    // so dst keeps its previous value and only the pass limit can end the loop.
                    if (points.Count != 2)
                    {
                        if(w > stepMax)
                        {
                            break;
                        }
                    }
                    else
                    {
                        // The strip is measured again with the moved line for the same target
                        // area, and its area replaces dst.
                        var pl1 = pl11.CutStripMeasure_DP(ll, bPl, area, d.ToDP());
                        dst = pl1.CalcArea_DP();

                        areapp = dst;

                        // tarea holds dst from the start of this pass. step counts passes whose
                        // measured area did not change exactly, and it is never reset, so a third
                        // such pass in total ends the search.
                        if(areapp == tarea)
                        {
                            step += 1;
                        }

                        // bFind is set on this path and by the precision test. Stopping through
                        // the pass limit leaves bFind false, and an empty list is returned.
                        if(step > 2)
                        {
                            bFind = true;
                            break;
                        }

                        // With the default precision of 0.01, area 100 and dst 100.008 end the
                        // search.
                        if (Math.Abs(dst - area) <= precision)
                        {
                            bFind = true;
                            break;
                        }

                        if(w > stepMax)
                        {
                            break;
                        }
                    }
                }


                Models.Cadaster.SP_Polyline pl1_plux = null;
                Models.Cadaster.SP_Polyline pl2_plux = null;


                if (bFind)
                {
                    // Each part is cut from its own clone of pl11.
                    var pclone1 = pl11.Clone() as SP_Polyline;
                    var pclone2 = pl11.Clone() as SP_Polyline;

                    // First part: the target area on the bPl side of the final line, oriented
                    // clockwise and cached under 0.
                    pl1_plux = pclone1.CutStripMeasure_DP(ll, bPl, area, d.ToDP());
                    

                    if (pl1_plux != null)
                    {
                        pl1_plux = pl1_plux.correctOrientationCW();
                        pl1_plux.saveAndCache(0);

                    }


                    // Second part: the opposite side with the remaining area and the negated
                    // distance. For a clone area of 500 and a target of 100, it asks for 400.
                    pl2_plux = pclone2.CutStripMeasure_DP(ll, bPl == true ? false : true, pclone2.CalcArea_DP() - area, (-1 * d).ToDP());

                    if (pl2_plux != null)
                    {
                        pl2_plux = pl2_plux.correctOrientationCW();
                        pl2_plux.saveAndCache(1);
                    }

                    if (pl1_plux != null && pl2_plux != null)
                    {
                        // The difference is not taken as an absolute value, so a first part
                        // smaller than the target also comes first. A first part larger than area
                        // + precision puts the second part first instead.
                        if (pl1_plux.CalcArea_DP() - area <= precision)
                        {
                            _out.Add(pl1_plux);
                            _out.Add(pl2_plux);
                        }
                        else
                        {
                            _out.Add(pl2_plux);
                            _out.Add(pl1_plux);
                        }

                        
                    }
                    else
                    {
                        // If either cut returned null, the caller gets the untouched input polygon
                        // followed by null.
                        _out.Add(pl11);
                        _out.Add(null);
                    }

                }


                                   
            }
            finally
            {
                if (pcore != null) pcore.Dispose();
            }
           


            return _out;
        }


        /// <summary>
        /// Takes the distance from the given cut line to p and derives the side flag by the same
        /// rule as detachPolygonAreaGeneric: 20 or less gives true. Nothing is added to the list,
        /// so the result is empty, and the CAD polyline made from pl11 is disposed in finally.
        /// </summary>
        public static List<SP_Polyline> detachPolygonOnPoint(this SP_Polyline pl11, Models.Cadaster.CutLine ll, Teigha.Geometry.Point3d p)
        {
            List<SP_Polyline> _out = new List<SP_Polyline>();

            Teigha.DatabaseServices.Polyline pcore = pl11.toPolyline(false);

            try
            {                
                var d = ll.dist(p);

                bool bPl = true;//– n9ij od jakého pl

                if (d == 0.001)
                {
                    d = 0.01;
                }       
                
                if (d > 20)
                {
                    bPl = false;
                }
                else
                {
                    bPl = true;
                }                            

            }
            finally
            {
                if (pcore != null) pcore.Dispose();
            }            

            return _out;
        }
    }
}
