/*
 * Builds fillet arcs between pairs of lines and cuts a polyline into straight pieces around such
 * arcs. CreateFilletArc rejects parallel, collinear or non-crossing lines with an editor message
 * and a null result; otherwise it returns an arc through three corner points.
 * ConvertArcsToPolylines takes one arc or null per polyline corner, where null keeps the sharp
 * vertex. It returns the straight pieces lying between the arcs, either as an open chain or as a
 * closed loop.
 */
namespace Singletons
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using CYLAVIO.Models;
    using Teigha.DatabaseServices;
    using Teigha.Geometry;
    using IcApplicationServices = LanlaZa.ApplicationServices;
    using IcEditorInput = LanlaZa.EditorInput;

    #pragma warning disable 1591 // suppress the warning since no XML comment is written here

    #region Helper class: PolylineCommands

    /// <summary>
    /// Helper class to encapsulate some methods that needed to be called repeatedly.
    /// </summary>
    partial class PolylineCommands
    {
        /// <summary>
        /// To build an arc.
        /// </summary>
        /// <returns>An arc between 2 lines.</returns>
        public static Arc CreateFilletArc(Line l1, Line l2, double radius)
        {
            // Get the current document
            IcApplicationServices.Document acDoc = IcApplicationServices.Application.DocumentManager.MdiActiveDocument;

            // Messages for each rejected case go to the active document's command line, so an open
            // document is required.
            IcEditorInput.Editor Ed = acDoc.Editor;

            bool linesAreParallel = Globals.LinesAreParallel(l1, l2);
            bool onSameLine;
            Globals.LinesAreOnTheSameLine(l1, l2, out onSameLine);

            // Parallel is tested before collinear, and every rejection returns null, so callers
            // must handle a missing arc.
            if (linesAreParallel)
            {
                Ed.WriteMessage("\nLines are parallel, arc is not being built.");
                return null;
            }

            else if (onSameLine)
            {
                Ed.WriteMessage("\nLines are on the same line, arc is not being built.");
                return null;
            }

            // Z is dropped here, so the crossing test works on the lines' XY projections only.
            Point2d ptS1 = new Point2d(l1.StartPoint.X, l1.StartPoint.Y);
            Point2d ptE1 = new Point2d(l1.EndPoint.X, l1.EndPoint.Y);

            LineSegment2d one = new LineSegment2d(ptS1, ptE1);

            Point2d ptS2 = new Point2d(l2.StartPoint.X, l2.StartPoint.Y);
            Point2d ptE2 = new Point2d(l2.EndPoint.X, l2.EndPoint.Y);

            LineSegment2d two = new LineSegment2d(ptS2, ptE2);

            // The code treats a null result as the bounded segments not meeting.
            Point2d[] intersectionPoints = one.IntersectWith(two);

            if (intersectionPoints == null)
            {
                Ed.WriteMessage("\nLines are not intersecting.");
                return null;
            }

            // FindStartArrow supplies the intersection point, the half angle between the lines,
            // and the points p1 and p2 used below as arc ends.
            corner corner = Globals.FindStartArrow(one, two);

            double angel = corner.halfAngle;

            // Both signs are forced positive before corner is passed to IsOnLine.
            corner.dySign = 1;
            corner.dxSign = 1;
            // The point lies radius away from the intersection along halfAngle, at Z 1; e.g.
            // intersection (0,0), radius 2 and halfAngle 0.5 rad give about (1.755, 0.959, 1).
            Point3d TensionPoint = new Point3d(corner.pointOfIntersection.X + radius * Math.Cos(angel), corner.pointOfIntersection.Y + radius * Math.Sin(angel), 1);

            // A true result means no arc is built.
            bool t1 = Globals.IsOnLine(corner, radius, TensionPoint);
            if (t1 == true)
            {
                Ed.WriteMessage("\nA tension was not found for those lines");
                return null;
            }

            // The three-point constructor makes the arc start at p1, pass through the intersection
            // lifted to Z 1, and end at p2; radius affects only the earlier check, not this arc.
            CircularArc3d circ = new CircularArc3d(corner.p1, new Point3d(corner.pointOfIntersection.X, corner.pointOfIntersection.Y, 1), corner.p2);

            Arc arc = circ.ToArc();

            return arc;
        }

        /// <summary>
        /// Splits the polyline into pieces around the arcs.
        /// </summary>
        /// <returns>a list of polylines</returns>
        public static List<Polyline> ConvertArcsToPolylines(List<Arc> arcs, bool puhreq, Polyline polyline1)
        {
            List<Polyline> plList = new List<Polyline>();

            Polyline pl = new Polyline();
            // Open chain: arc entry ii belongs to polyline vertex ii+1, so the first and last
            // vertices are never filleted.
            if (puhreq == true)
            {
                pl.AddVertexAt(0, polyline1.GetPoint2dAt(0), 0, 0, 0);
                int jj = 1;
                int vCnter = 1;
                int ii = 0;
                // Any exception ends the loop, and the pieces added so far are still returned.
                try
                {
                    foreach (Arc arc in arcs)
                    {
                        // A null entry ends the current piece at the sharp vertex, and the next
                        // piece starts there too.
                        if (arc == null)
                        {
                            pl.AddVertexAt(jj, polyline1.GetPoint2dAt(vCnter), 0, 0, 0);
                            plList.Add(pl);

                            pl = new Polyline();
                            jj = 0;
                            pl.AddVertexAt(jj, polyline1.GetPoint2dAt(vCnter), 0, 0, 0);

                            vCnter += 1;
                            jj += 1;
                        }
                        else
                        {
                            // For an arc, the current piece ends where the arc starts and the next
                            // begins where it ends, leaving the arc itself out.
                            pl.AddVertexAt(jj, new Point2d(arc.StartPoint.X, arc.StartPoint.Y), 0, 0, 0);
                            plList.Add(pl);

                            pl = new Polyline();
                            jj = 0;
                            pl.AddVertexAt(jj, new Point2d(arc.EndPoint.X, arc.EndPoint.Y), 0, 0, 0);

                            // vCnter advances on every entry so it stays on the vertex matching
                            // the next entry.
                            vCnter += 1;
                            jj += 1;
                        }

                        // After the last entry, the open piece is closed at the polyline's end
                        // point; e.g. vertices V0, V1, V2 with arcs [A] yield [V0, A start] and [A
                        // end, V2]. An empty list adds nothing.
                        if (ii == arcs.Count - 1)
                        {
                            pl.AddVertexAt(jj, new Point2d(polyline1.EndPoint.X, polyline1.EndPoint.Y), 0, 0, 0);
                            plList.Add(pl);
                        }

                        ii += 1;
                    }
                }
                catch (Exception ex) { }
            }
            else 
            {
                // Closed loop: entry i belongs to vertex i, and k always equals i.
                int k = 0;
                int i = 0;
                try 
                {
                    foreach (Arc arc in arcs)
                    {
                        Point2d vrtPnt_S;
                        Point2d vrtPnt_E;


                        vrtPnt_S = new Point2d();
                        vrtPnt_E = new Point2d();

                        // Each piece starts where arc i ends, or at vertex i when that entry has
                        // no arc.
                        if (arc != null)
                        {
                            vrtPnt_S = new Point2d(arc.EndPoint.X, arc.EndPoint.Y);
                        }
                        else 
                        {
                            vrtPnt_S = polyline1.GetPoint2dAt(k);
                        }

                        // Each piece ends where the next arc starts, or at the next vertex; the
                        // last piece wraps to entry 0, so three entries give pieces 0→1, 1→2 and
                        // 2→0.
                        if (i + 1 != arcs.Count)
                        {
                            if (arcs[i + 1] != null)
                            {
                                vrtPnt_E = new Point2d(arcs[i + 1].StartPoint.X, arcs[i + 1].StartPoint.Y);
                            }
                            else
                            {
                                vrtPnt_E = polyline1.GetPoint2dAt(k + 1);
                            }
                        }
                        else
                        {
                            if (arcs[0] != null)
                            {
                                vrtPnt_E = new Point2d(arcs[0].StartPoint.X, arcs[0].StartPoint.Y);
                            }
                            else
                            {
                                vrtPnt_E = polyline1.GetPoint2dAt(0);
                            }
                        }

                        // Each piece is a fresh two-vertex polyline with zero bulge and width, so
                        // every piece is straight.
                        pl = new Polyline();
                        pl.AddVertexAt(0, vrtPnt_S, 0, 0, 0);
                        pl.AddVertexAt(1, vrtPnt_E, 0, 0, 0);
                        plList.Add(pl);

                        k += 1;
                        i += 1;
                    }
                }
                catch (Exception ex) { }
            }


            // The arcs themselves are not part of the returned list.
            return plList;
        }

    }
    #endregion
}
