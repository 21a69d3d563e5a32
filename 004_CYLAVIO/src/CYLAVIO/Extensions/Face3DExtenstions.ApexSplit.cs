/*
 * Splits a triangle with corners fP1, fP2 and fP3 into a list of Face entities, arranged around
 * two points p1 and p2 near its outline and a third point p3. The triangle is flattened into a
 * closed 2D polyline, and p1 and p2 are located on it as curve parameters through
 * MyGetClosestPointTo. The whole-number and fractional parts of those two parameters choose one of
 * four cases: both points on corners, both on one edge, on two different edges, or one on a
 * corner. Each case reads corners back with GetPointAtParameter and builds the faces with
 * Face3DHelpers.Make3DFace.
 */
using CYLAVIO.UTILS;
using System;
using System.Collections.Generic;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.Runtime;

namespace CYLAVIO.Extensions
{
  public static partial class Face3DExtenstions
  {
    /// <summary>
    /// Returns the faces built so far, which may be an empty or partial list if a Teigha exception
    /// is thrown.
    /// </summary>
    public static List<Face> SplitTrianngleFace(Point3d fP1, Point3d fP2, Point3d fP3, Point3d p1, Point3d p2, Point3d p3)
    {
      Polyline polyline = new Polyline();
      // A default Plane is the XY plane at the origin, so Convert2d keeps X and Y and drops Z; the
      // later exact X/Y matches against fP1–fP3 depend on this.
      polyline.AddVertexAt(0, fP1.Convert2d(new Plane()), 0.0, 0.0, 0.0);
      polyline.AddVertexAt(1, fP2.Convert2d(new Plane()), 0.0, 0.0, 0.0);
      polyline.AddVertexAt(2, fP3.Convert2d(new Plane()), 0.0, 0.0, 0.0);
      // Repeating fP1 closes the outline, so parameters run from 0 to 3. Parameter 3 is fP1 again,
      // which lets Math.Ceiling of a value in (2,3) wrap back to the first corner.
      polyline.AddVertexAt(3, fP1.Convert2d(new Plane()), 0.0, 0.0, 0.0);
      List<Face> result = new List<Face>();
      List<Point3d> point3dList = new List<Point3d>();
      point3dList.Add(fP1);
      point3dList.Add(fP2);
      point3dList.Add(fP3);
      List<Point3d> ts = point3dList;
      try
      {
        // Both points are flattened to z = 0 before they are located. The returned value is used
        // as a polyline parameter: for example, 1.4 means 40% of the way from fP2 to fP3.
        double distanceFound = polyline.MyGetClosestPointTo(new Point3d(p1.X, p1.Y, 0.0));
        double distanceFound1 = polyline.MyGetClosestPointTo(new Point3d(p2.X, p2.Y, 0.0));
        // A whole-number parameter means the point sits exactly on a corner; this branch runs when
        // both points do.
        if (Math.Floor(distanceFound) == distanceFound && Math.Floor(distanceFound1) == distanceFound1)
        {
          Point3d ps1P2;
          ps1P2 = new Point3d();
          Point3d ps2P2;
          ps2P2 = new Point3d();
          Point3d sp3P2;
          sp3P2 = new Point3d();
          if (Math.Floor(distanceFound) == distanceFound)
          {
            ps1P2 = polyline.GetPointAtParameter((int)Math.Floor(distanceFound1));
            ps2P2 = polyline.GetPointAtParameter((int)distanceFound);
            result.Add(Face3DHelpers.Make3DFace(ps1P2, p2, p3, false, true, true, true));
            result.Add(Face3DHelpers.Make3DFace(ps2P2, p1, p3, false, true, false, true));
          }
          else
          {
            ps1P2 = polyline.GetPointAtParameter((int)Math.Floor(distanceFound));
            ps2P2 = polyline.GetPointAtParameter((int)distanceFound1);
            result.Add(Face3DHelpers.Make3DFace(ps1P2, p1, p3, false, true, false, true));
            result.Add(Face3DHelpers.Make3DFace(ps2P2, p2, p3, false, true, true, false));
          }
          // Picks the corner before the one at distanceFound; at parameter 0 it counts forward
          // from p2's position instead.
          sp3P2 = Math.Floor(distanceFound) != 0.0 ? polyline.GetPointAtParameter((int)Math.Floor(distanceFound) - 1) : polyline.GetPointAtParameter((int)Math.Ceiling(distanceFound1) + 1);
          result.Add(Face3DHelpers.Make3DFace(p1, p2, p3, true, false, true, false));
          result.Add(Face3DHelpers.Make3DFace(ps1P2, sp3P2, p3, false, true, true, false));
          result.Add(Face3DHelpers.Make3DFace(ps2P2, sp3P2, p3, false, true, false, true));
          return result;
        }
        // Both points lie inside the same edge [k, k+1], because the first case has already
        // returned.
        if (Math.Floor(distanceFound) == Math.Floor(distanceFound1))
        {
          Point3d ps1P3;
          ps1P3 = new Point3d();
          Point3d ps2P3;
          ps2P3 = new Point3d();
          Point3d sp3P3;
          sp3P3 = new Point3d();
          // The point with the larger parameter lies nearer corner k+1, so the other point pairs
          // with corner k. For example, with 0.7 and 0.3, p2 pairs with fP1 and p1 pairs with fP2.
          if (distanceFound > distanceFound1)
          {
            ps1P3 = polyline.GetPointAtParameter((int)Math.Floor(distanceFound1));
            ps2P3 = polyline.GetPointAtParameter((int)Math.Ceiling(distanceFound));
            result.Add(Face3DHelpers.Make3DFace(ps1P3, p2, p3, false, true, true, true));
            result.Add(Face3DHelpers.Make3DFace(ps2P3, p1, p3, false, true, false, true));
          }
          else
          {
            ps1P3 = polyline.GetPointAtParameter((int)Math.Floor(distanceFound));
            ps2P3 = polyline.GetPointAtParameter((int)Math.Ceiling(distanceFound1));
            result.Add(Face3DHelpers.Make3DFace(ps1P3, p1, p3, false, true, false, true));
            result.Add(Face3DHelpers.Make3DFace(ps2P3, p2, p3, false, true, true, false));
          }
          // Gives the corner not on the shared edge. For example, with k = 0 and distanceFound1 =
          // 0.7, Math.Ceiling gives 1, so the parameter is 2 (fP3); with k = 1 or 2, it is corner
          // k-1.
          sp3P3 = Math.Floor(distanceFound) != 0.0 ? polyline.GetPointAtParameter((int)Math.Floor(distanceFound) - 1) : polyline.GetPointAtParameter((int)Math.Ceiling(distanceFound1) + 1);
          result.Add(Face3DHelpers.Make3DFace(p1, p2, p3, true, false, true, false));
          result.Add(Face3DHelpers.Make3DFace(ps1P3, sp3P3, p3, false, true, false, true));
          result.Add(Face3DHelpers.Make3DFace(ps2P3, sp3P3, p3, false, true, true, false));
          return result;
        }
        // Here each point lies strictly inside a different edge, so the two edges meet at one
        // corner.
        if (Math.Floor(distanceFound) != distanceFound && Math.Floor(distanceFound1) != distanceFound1)
        {
          Point3d ps1P4 = polyline.GetPointAtParameter((int)Math.Floor(distanceFound));
          Point3d ps2P4 = polyline.GetPointAtParameter((int)Math.Ceiling(distanceFound));
          Point3d ps3P4 = polyline.GetPointAtParameter((int)Math.Floor(distanceFound1));
          Point3d p3P4 = polyline.GetPointAtParameter((int)Math.Ceiling(distanceFound1));
          // Polyline corners are flat, so each corner is swapped for the original point with the
          // same X and Y to get its Z back.
          using (List<Point3d>.Enumerator enumerator4 = ts.GetEnumerator())
          {
            while (enumerator4.MoveNext())
            {
              Point3d current4 = enumerator4.Current;
              if (ps1P4.X == current4.X && ps1P4.Y == current4.Y)
              {
                ps1P4 = current4;
              }
              if (ps2P4.X == current4.X && ps2P4.Y == current4.Y)
              {
                ps2P4 = current4;
              }
              if (ps3P4.X == current4.X && ps3P4.Y == current4.Y)
              {
                ps3P4 = current4;
              }
              if (p3P4.X == current4.X && p3P4.Y == current4.Y)
              {
                p3P4 = current4;
              }
            }
          }
          Line sideA = new Line(ps1P4, ps2P4);
          Line sideB1 = new Line(ps3P4, p3P4);
          // For two triangle edges, the nearest approach is the corner they share, and it becomes
          // the common vertex of the last two faces.
          Point3d closesetPointToTriagngle = sideA.GetClosestPointTo(sideB1);
          // Each end is then put back onto its own side, measured from that shared point, before
          // the five faces are built around p1, p2 and p3.
          ps1P4 = sideA.GetClosestPointTo(closesetPointToTriagngle);
          ps2P4 = p1;
          ps3P4 = p2;
          p3P4 = sideB1.GetClosestPointTo(closesetPointToTriagngle);
          Face face = Face3DHelpers.Make3DFace(ps1P4, ps2P4, p3, true, false, true, false);
          result.Add(face);
          face = Face3DHelpers.Make3DFace(ps1P4, p3P4, p3, false, true, true, false);
          result.Add(face);
          face = Face3DHelpers.Make3DFace(p3P4, ps3P4, p3, false, true, false, true);
          result.Add(face);
          face = Face3DHelpers.Make3DFace(ps2P4, closesetPointToTriagngle, p3, true, true, true, true);
          result.Add(face);
          face = Face3DHelpers.Make3DFace(ps3P4, closesetPointToTriagngle, p3, false, true, true, true);
          result.Add(face);
        }
        else
        {
          Point3d sP;
          sP = new Point3d();
          Point3d bP;
          bP = new Point3d();
          Point3d eP;
          eP = new Point3d();
          Point3d nP;
          nP = new Point3d();
          // Only one of the two points can be on a corner here, since the first branch took the
          // case with both points on corners. That point (sP and bP) pairs with the far edge corners (eP
          // and nP).
          if (Math.Floor(distanceFound) == distanceFound)
          {
            sP = polyline.GetPointAtParameter((int)Math.Floor(distanceFound));
            bP = p1;
            eP = polyline.GetPointAtParameter((int)Math.Floor(distanceFound1));
            nP = polyline.GetPointAtParameter((int)Math.Ceiling(distanceFound));
          }
          else if (Math.Floor(distanceFound1) == distanceFound1)
          {
            sP = polyline.GetPointAtParameter((int)Math.Floor(distanceFound1));
            bP = p2;
            eP = polyline.GetPointAtParameter((int)Math.Floor(distanceFound));
            nP = polyline.GetPointAtParameter((int)Math.Ceiling(distanceFound1));
          }
          // Corners in this case come straight from the flattened polyline without the Z matching
          // above, and unlike the other cases neither face uses p3.
          Face face = Face3DHelpers.Make3DFace(sP, bP, eP, false, true, false, true);
          result.Add(face);
          face = Face3DHelpers.Make3DFace(nP, bP, eP, false, true, false, true);
          result.Add(face);
        }
      }
      catch (Teigha.Runtime.Exception)
      {
      }
      // The catch above swallows Teigha exceptions, so callers get whatever faces were added
      // before the failure.
      return result;
    }
  }
}
