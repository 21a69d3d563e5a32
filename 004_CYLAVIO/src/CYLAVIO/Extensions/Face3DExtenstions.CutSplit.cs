/*
 * Splits a 3D triangle into two or three triangular Face entities along a cut between two points
 * on its outline. The corners are laid into a flat polyline so each cut point becomes a curve
 * parameter. A whole parameter is read as a corner and a fractional one as a point inside an edge.
 * Points read back from the polyline are matched to the original corners by X and Y to regain
 * their heights.
 */
using System;
using System.Collections.Generic;
using Teigha.Geometry;
using Teigha.DatabaseServices;

namespace CYLAVIO.Extensions
{
    public static partial class Face3DExtenstions
    {
        public static List<Face> SplitTrianngleFace(Point3d fP1, Point3d fP2, Point3d fP3, Point3d p1, Point3d p2)
        {
            #region  face
            Polyline ln = new Polyline();
            ln.AddVertexAt(0, new Point2d(fP1.X, fP1.Y), 0, 0.05, 0.05);
            ln.AddVertexAt(1, new Point2d(fP2.X, fP2.Y), 0, 0.05, 0.05);
            ln.AddVertexAt(2, new Point2d(fP3.X, fP3.Y), 0, 0.05, 0.05);
            // Repeating fP1 as a fourth vertex gives the edges parameters 0 to 1, 1 to 2 and 2 to
            // 3, so a point halfway from fP2 to fP3 gets 1.5.
            ln.AddVertexAt(3, new Point2d(fP1.X, fP1.Y), 0, 0.05, 0.05);

            List<Face> _Fs = new List<Face>();
            List<Point3d> fcPts = new List<Point3d>();
            fcPts.Add(fP1);
            fcPts.Add(fP2);
            fcPts.Add(fP3);
            #endregion
            try
            {

                #region

                // Only X and Y are kept, so the cut points are located on the polyline at zero
                // height.
                double s1 = ln.GetParameterAtPoint(new Point3d(p1.X, p1.Y, 0));
                double s2 = ln.GetParameterAtPoint(new Point3d(p2.X, p2.Y, 0));

                // A whole-number parameter is taken as a corner, and a fractional one as a point
                // inside an edge.
                if (s1 != Math.Floor(s1) && s2 != Math.Floor(s2))
                {
                    // The edge ends come from the whole parameters either side of s1 and s2.
                    Point3d ep1 = ln.GetPointAtParameter((int)s1), ep2 = ln.GetPointAtParameter((int)(s1 + 1));
                    Point3d ep3 = ln.GetPointAtParameter((int)s2), ep4 = ln.GetPointAtParameter((int)(s2 + 1));
                    #region assign the fPts

                    foreach (Point3d pt in fcPts)
                    {
                        // Swapping in the matching corner restores its Z, which points read from
                        // the flat polyline lack.
                        if (ep1.X == pt.X && ep1.Y == pt.Y) ep1 = pt;
                        if (ep2.X == pt.X && ep2.Y == pt.Y) ep2 = pt;
                        if (ep3.X == pt.X && ep3.Y == pt.Y) ep3 = pt;
                        if (ep4.X == pt.X && ep4.Y == pt.Y) ep4 = pt;
                    }

                    #endregion
                    Line e1 = new Line(ep1, ep2), e2 = new Line(ep3, ep4);
                    Point3d pC = GetCommonPoint(e1, e2);
                    // ep1 and ep4 become the ends of the two cut edges away from their shared
                    // corner pC. The quadrilateral ep1, p1, p2, ep4 is then split along p1 to ep4,
                    // and p1, p2, pC is the cut-off corner.
                    ep1 = e1.StartPoint == pC ? e1.EndPoint : e1.StartPoint;
                    ep2 = p1;
                    ep3 = p2;
                    ep4 = e2.StartPoint == pC ? e2.EndPoint : e2.StartPoint;
                    Face F;

                    F = new Face(ep1, ep2, ep4, true, true, true, true);
                    _Fs.Add(F);
                    F = new Face(ep2, ep3, ep4, true, true, true, true);
                    _Fs.Add(F);
                    F = new Face(p1, p2, pC, true, true, true, true);
                    _Fs.Add(F);


                }
                else
                {
                    Point3d f3 = Point3d.Origin, f4 = Point3d.Origin, f5 = Point3d.Origin, f6 = Point3d.Origin;
                    // One cut point lies inside an edge and the other at a corner. The triangle is
                    // divided by the segment from that corner to the edge point, with f3 and f6 as
                    // that edge's ends.
                    if (s1 != Math.Floor(s1))
                    {
                        f3 = ln.GetPointAtParameter((int)s1);
                        f4 = p1;
                        f5 = ln.GetPointAtParameter((int)s2);
                        f6 = ln.GetPointAtParameter((int)(s1 + 1));
                    }
                    else if (s2 != Math.Floor(s2))
                    {
                        f3 = ln.GetPointAtParameter((int)s2);
                        f4 = p2;
                        f5 = ln.GetPointAtParameter((int)s1);
                        f6 = ln.GetPointAtParameter((int)(s2 + 1));
                    }

                    #region assign the fPts

                    foreach (Point3d pt in fcPts)
                    {
                        if (f3.X == pt.X && f3.Y == pt.Y) f3 = pt;
                        if (f4.X == pt.X && f4.Y == pt.Y) f4 = pt;
                        if (f5.X == pt.X && f5.Y == pt.Y) f5 = pt;
                        if (f6.X == pt.X && f6.Y == pt.Y) f6 = pt;
                    }

                    #endregion
                    Face F;
                    F = new Face(f3, f4, f5, true, true, true, true);
                    _Fs.Add(F);
                    F = new Face(f6, f4, f5, true, true, true, true);
                    _Fs.Add(F);

                }
                #endregion
            }
            catch (Teigha.Runtime.Exception) { }
            return _Fs;
        }
    }
}
