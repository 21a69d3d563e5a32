/*
 * Builds a longitudinal ground profile as a list of chainage–elevation pairs along a plan
 * polyline, reading heights from a triangulated surface. There are two routes. One takes a TriFace
 * list and samples the points where triangles cross the alignment plus fixed 10-unit stations,
 * then sorts and de-duplicates by chainage. The other takes EleTri triangles at a caller-given
 * interval, finds each containing triangle with a widening radius search and a barycentric test,
 * and interpolates Z with getZ. Both append to RLPairs and refresh length, zRange, minZ and maxZ.
 * A value of -1 throughout means no elevation was found.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanlaZa.ApplicationServices;
using CYLAVIO.Extensions;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.Runtime;
using Point3d = Teigha.Geometry.Point3d;
using Exception = Teigha.Runtime.Exception;

namespace CYLAVIO.Models.Topography;

public class LPROFILE
{
    public LPROFILE(string name, Polyline alignment)
    {
        RLPairs = new List<RdElev>();
        this.alignment = alignment;
        this.name = name;
    }
    
    /// <summary>
    /// Uses the given list itself as RLPairs and leaves alignment null, so an alignment must be
    /// assigned before either evaluate method is called.
    /// </summary>
    public LPROFILE(string name, List<RdElev> edEleData)
    {
        RLPairs = edEleData;
        this.name = name;
    }

    public string name { get; set; }
    public List<RdElev> RLPairs { get; set; }

    /// <summary>
    /// length, minZ, maxZ and zRange are set only when more than ten pairs exist; otherwise they
    /// keep their earlier values, which are 0 on a new instance.
    /// </summary>
    public double length { get; set; }
    public double minZ { get; set; }
    public double maxZ { get; set; }
    public Polyline alignment { get; set; }
    public double zRange { get; set; }

    /// <summary>
    /// Appends to RLPairs and does not clear it first. Returns false on cancel or on a caught
    /// error, and true otherwise.
    /// </summary>
    public bool evaluateOffElevPairsFromTin(List<TriFace> tris)
    {
        try
        {
            var current = 0.0;
            var zz = 0.0;
            var ptColl = new List<Point3d>();

            var progress = ProgressWindowService.Instance;
            try
            {
                var ss = nameof(evaluateOffElevPairsFromTin);
                progress.Show(ss);

                var count = tris.Count();
                var cProg = 0;

                foreach (var t in tris)
                {
                    if (progress.IsCancelled)
                    {
                        progress.Close();
                        Application.DocumentManager.MdiActiveDocument.Editor.WriteMessage("User Break");
                        return false;
                    }

                    // Crossings of each triangle with the alignment become sample points, so the
                    // profile picks up the surface's slope breaks as well as the regular stations.
                    ptColl.AddRange(t.getIntersections(alignment));

                    cProg += 10;
                    var perc = (int)(cProg / (double)count * 100.0);
                    progress.UpdateProgress(perc);
                }

                // Fixed 10-unit stations from chainage 0, then the end point, so the whole
                // alignment is covered wherever the triangles cross it.
                var ccLength = 0;
                for (; ccLength < alignment.Length; ccLength += 10)
                {
                    ptColl.Add(alignment.GetPointAtDist(ccLength));
                }
                ptColl.Add(alignment.GetPointAtDist(alignment.Length));

                cProg = 500;
                count = ptColl.Count();

                foreach (var p in ptColl)
                {
                    if (progress.IsCancelled)
                    {
                        Application.DocumentManager.MdiActiveDocument.Editor.WriteMessage("User Break");
                        return false;
                    }

                    // Returns -1 when no face contains the point's plan position.
                    zz = getElevationatXY(tris, new Point2d(p.X, p.Y));

                    // Points off the surface, NaN and infinite results are dropped; a true surface
                    // height of exactly -1 is dropped as well.
                    if (zz != -1 && !double.IsNaN(zz) && !double.IsInfinity(zz))
                    {
                        // Chainage is recomputed from the nearest point on the alignment, because
                        // crossing points carry no chainage of their own.
                        var onAlignment = alignment.GetClosestPointTo(p, false);
                        current = alignment.GetDistAtPoint(onAlignment);
                        var rdel = new RdElev(current, zz);
                        rdel.setXY(p.X, p.Y);
                        RLPairs.Add(rdel);
                    }

                    cProg += 10;
                    var perc = (int)(cProg / (double)count * 100.0);
                    progress.UpdateProgress(perc);
                }

                // The list is sorted by chainage and duplicates at the same chainage keep only
                // their first entry.
                {
                    // OrderBy is stable and GroupBy keeps source order within groups, so the first
                    // pair added at a chainage survives. Keys use exact double equality, so nearly
                    // equal chainages both remain.
                    RLPairs = RLPairs.OrderBy(p => p.Offset).ToList();
                    RLPairs = RLPairs.GroupBy(p => p.Offset).Select(c => c.FirstOrDefault()).ToList();
                }


                if (RLPairs.Count() > 10)
                {
                    length = RLPairs.Max((p) => p.Offset) - RLPairs.Min((p) => p.Offset);
                    zRange = RLPairs.Max((p) => p.Elevation) - RLPairs.Min((p) => p.Elevation);
                    minZ = RLPairs.Min((p) => p.Elevation);
                    maxZ = RLPairs.Max((p) => p.Elevation);
                }

                // Close runs only on the normal path; the finally block still disposes the window
                // after a cancel or a thrown error.
                progress.Close();
            }
            finally
            {
                progress?.Dispose();
            }
        }
        catch (Exception ex)
        {
            // Exception is aliased to the Teigha runtime type, so only those exceptions are caught
            // here; any other exception reaches the caller.
            Application.DocumentManager.MdiActiveDocument.Editor.WriteMessage("\n Issue in evaluateOffElevPairsFromTin - {0} \n", ex.Message);
            return false;
        }

        return true;
    }

    /// <summary>
    /// Samples at 0, intv, 2·intv and so on up to the alignment length. intv must be positive,
    /// because at zero current never advances. For a length of 25 and intv 10 the samples are 0, 10
    /// and 20, then the end at 25. For a length of 20 the loop stops at 10, so the end point at 20
    /// is not duplicated.
    /// </summary>
    public void evaluateOffElevPairsFromTin(IEnumerable<EleTri> triang, double intv)
    {
        try
        {
            var current = 0.0;
            Point3d v;
            double v1 = 0;

            var progress = new ProgressMeter();
            progress.SetLimit((int)(alignment.Length / intv));
            progress.Start(nameof(evaluateOffElevPairsFromTin));


            // Chainages increase, so RLPairs stays ordered without sorting, provided it started
            // empty.
            while (current < alignment.Length)
            {
                v = alignment.GetPointAtDist(current);
                v1 = getElevationatXY(triang, new Point2d(v.X, v.Y));

                if (v1 != -1 && !double.IsNaN(v1) && !double.IsInfinity(v1))
                {
                    var rdel = new RdElev(current, v1);
                    rdel.setXY(v.X, v.Y);
                    RLPairs.Add(rdel);
                }

                current += intv;

                progress.MeterProgress();
            }

            v = alignment.GetPointAtDist(alignment.Length);
            v1 = getElevationatXY(triang, new Point2d(v.X, v.Y));
            // The end sample is checked only against -1, not against NaN or infinity.
            if (v1 != -1)
            {
                var rdel = new RdElev(alignment.Length, v1);
                rdel.setXY(v.X, v.Y);
                RLPairs.Add(rdel);
            }


            // compute elevation range
            if (RLPairs.Count() > 10)
            {
                length = RLPairs.Max((p) => p.Offset) - RLPairs.Min((p) => p.Offset);
                zRange = RLPairs.Max((p) => p.Elevation) - RLPairs.Min((p) => p.Elevation);
                minZ = RLPairs.Min((p) => p.Elevation);
                maxZ = RLPairs.Max((p) => p.Elevation);
            }

            progress.Stop();
            progress.Dispose();
        }
        catch (Exception ex)
        {
            Application.DocumentManager.MdiActiveDocument.Editor.WriteMessage("\n Issue in evaluateOffElevPairsFromTin - {0} \n", ex.Message);
        }
    }

    public double getElevationatXY(List<TriFace> faces, Point2d p)
    {
        var ele = -1.0;
        // getPointTriFace finds the face containing p; when there is none, the -1 marker is kept.
        var face = faces.getPointTriFace(p);
        if (face != null)
        {
            ele = face.InterpolateZ(p.X, p.Y);
        }

        return ele;
    }

    /// <summary>
    /// Searches radii 1, 2, 4 and so on for triangles whose centre lies within reach, for up to
    /// 1000 passes. For a point 3 units from the centre of its triangle, passes at radius 1 and 2
    /// find nothing and radius 4 succeeds. A point off the surface costs all 1000 full scans and
    /// returns -1.
    /// </summary>
    public double getElevationatXY(IEnumerable<EleTri> triang, Point2d p)
    {
        var ele = -1.0;

        double sample = 1;
        var found = false;
        int count = 0;

        do
        {
            var relTris = triang.Where((t) => t.center.GetDistanceTo(p) <= sample).ToList();
            foreach (var t in relTris)
            {
                found = isPointInsideTriangle(t, p);
                if (found)
                {
                    ele = getZ(t, new Point3d(p.X, p.Y, -1));

                    // A containing triangle that still gives -1 does not end the search, so wider
                    // passes keep looking.
                    found = (ele != -1) ? true : false;

                    break;
                }
            }

            count = count + 1;

            sample = sample * 2;
        } while (!found && count < 1000);

        return ele;
    }

    // inside triangle check
    public bool isPointInsideTriangle(EleTri tri, Point2d p)
    {
        var isInside = false;
        //A=(x1, y1) B=(x2, y2) C=(x3, y3) P=(x, y).
        double denominator;

        // Calculate the barycentric coordinates with respect to the triangle.
        double alpha;
        double beta;
        double gamma;


        var x1 = tri.Vertices.ElementAt(0).X;
        var y1 = tri.Vertices.ElementAt(0).Y;

        var x2 = tri.Vertices.ElementAt(1).X;
        var y2 = tri.Vertices.ElementAt(1).Y;

        var x3 = tri.Vertices.ElementAt(2).X;
        var y3 = tri.Vertices.ElementAt(2).Y;

        var x = p.X;
        var y = p.Y;

        denominator = (y2 - y3) * (x1 - x3) + (x3 - x2) * (y1 - y3);
        alpha = ((y2 - y3) * (x - x3) + (x3 - x2) * (y - y3)) / denominator;
        beta = ((y3 - y1) * (x - x3) + (x1 - x3) * (y - y3)) / denominator;
        gamma = 1.0f - alpha - beta;


        if (alpha > 0 && beta > 0 && gamma > 0)
        {
            isInside = true;
        }

        return isInside;
    }

    /// <summary>
    /// Interpolates Z by extending a line from vertex A through p to meet edge BC in plan, taking Z
    /// along BC at that meet, then along A to that meet at p, each on its wider plan axis.
    /// </summary>
    public double getZ(EleTri tri, Teigha.Geometry.Point3d p)
    {
        var A = new Teigha.Geometry.Point3d(tri.Vertices.ElementAt(0).X, tri.Vertices.ElementAt(0).Y,
            tri.Vertices.ElementAt(0).Z);
        var B = new Teigha.Geometry.Point3d(tri.Vertices.ElementAt(1).X, tri.Vertices.ElementAt(1).Y,
            tri.Vertices.ElementAt(1).Z);
        var C = new Teigha.Geometry.Point3d(tri.Vertices.ElementAt(2).X, tri.Vertices.ElementAt(2).Y,
            tri.Vertices.ElementAt(2).Z);

        // Both lines are put at Z = -1 so that IntersectWith works in plan; callers pass p with Z
        // = -1. ExtendBoth is needed because A→p stops short of edge BC.
        using (var ln1 = new Line(
            new Teigha.Geometry.Point3d(A.X, A.Y, -1),
            p))
        using (var ln2 = new Line(
            new Point3d(B.X, B.Y, -1),
            new Point3d(C.X, C.Y, -1)
        ))
        {
            var oPoints = new Point3dCollection();
            ln1.IntersectWith(ln2, Teigha.DatabaseServices.Intersect.ExtendBoth, oPoints, IntPtr.Zero, IntPtr.Zero);

            var oPt = new Teigha.Geometry.Point3d();
            // If the lines are parallel, oPt stays at the origin.
            if (oPoints.Count > 0)
            {
                oPt = oPoints[0];
            }



            // Restores the real Z of B and C, which were flattened for the intersection.
            ln2.StartPoint = B;
            ln2.EndPoint = C;
            // Choosing the wider axis avoids dividing by a near-zero span. For B(0,0,10),
            // C(4,1,20) and a meet point with X = 2: sf = 0.5, so z2 = 15.
            var z2 = Math.Abs(ln2.EndPoint.X - ln2.StartPoint.X) >= Math.Abs(ln2.EndPoint.Y - ln2.StartPoint.Y)
                ? GetZ(oPt.X, ln2.StartPoint.X, ln2.EndPoint.X, ln2.StartPoint.Z, ln2.EndPoint.Z)
                : GetZ(oPt.Y, ln2.StartPoint.Y, ln2.EndPoint.Y, ln2.StartPoint.Z, ln2.EndPoint.Z);


            // Z at p is interpolated along A to the meet point, which now carries the edge height
            // z2.
            using (var ln3 = new Line(A, new Point3d(oPt.X, oPt.Y, z2)))
            {
                var z = Math.Abs(ln3.EndPoint.X - ln3.StartPoint.X) >= Math.Abs(ln3.EndPoint.Y - ln3.StartPoint.Y)
                    ? GetZ(p.X, ln3.StartPoint.X, ln3.EndPoint.X, ln3.StartPoint.Z, ln3.EndPoint.Z)
                    : GetZ(p.Y, ln3.StartPoint.Y, ln3.EndPoint.Y, ln3.StartPoint.Z, ln3.EndPoint.Z);
                return z;
            }
        }
    }


    /// <summary>
    /// Linear interpolation on a single plan coordinate; when x1 equals x2 and x equals x1 the factor is 0/0 and z1
    /// is returned, while a non-zero numerator gives infinity, which callers reject.
    /// </summary>
    public double GetZ(double x, double x1, double x2, double z1, double z2)
    {
        var elev = -1.0;

        var sf = (x - x1) / (x2 - x1);

        if (double.IsNaN(sf))
        {
            elev = z1;
        }
        else
        {
            // For x = 3, x1 = 2, x2 = 6, z1 = 10 and z2 = 18: sf = 0.25, so elev = 12.
            elev = (z2 - z1) * sf + z1;
        }

        return elev;
    }

    /// <summary>
    /// Follows RLPairs order and uses the plan X and Y stored by setXY with each pair's elevation.
    /// </summary>
    public Point3dCollection toPoint3DCollection()
    {
        var poly = new Point3dCollection();
        foreach (var elPair in RLPairs)
        {
            poly.Add(new Point3d(elPair.x, elPair.y, elPair.Elevation));
        }

        return poly;
    }
}
