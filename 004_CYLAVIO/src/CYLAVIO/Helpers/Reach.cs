/*
 * Models a stream reach as a centerline of 3D points with its cross sections, and derives profile
 * points from them. getProfilePoints flattens the centerline with toPolyline and intersects it
 * with each cross section's polyline. For each crossing it records the station, the distance along
 * the cross section and the water elevation.
 */
using CYLAVIO.Models.Topography;
using Teigha.Geometry;
using Teigha.Runtime;
using CYLAVIO.Models.ProfileEditor;
using Teigha.DatabaseServices;
using System.Reflection.Emit;
using System;
using System.Linq;
using System.Collections.Generic;
using CYLAVIO.Models;
using CYLAVIO.Keys;
using System.Data.SqlTypes;
using SPProceduresCSharp;

namespace CYLAVIO.Helpers;
public class Reach
{
    public String StreamId { get; set; }
    public String ReachId { get; set; }

    public List<Point3d> centerLine { get; set; }
    public List<CrossSection> CrossSections { get; set; }

    public int FromIdx { get; set; }
    public int ToIdx { get; set; }
    public Reach() {
        centerLine = new List<Point3d>();
        CrossSections = new List<CrossSection>();
        ReachId = "";
        StreamId = "";
        
    }

    /// <summary>
    /// Each point's Z is dropped, and every vertex gets zero bulge and width, so segments are
    /// straight.
    /// </summary>
    public Polyline toPolyline() {

        Polyline polyLine = new Polyline();

        foreach (Point3d stationVertex in this.centerLine) {

            polyLine.AddVertexAt(polyLine.NumberOfVertices, new Point2d(stationVertex.X, stationVertex.Y), 0, 0, 0);
        }


        return polyLine;
    }

    public List<profilePoint> getProfilePoints() {
        
        List <profilePoint> profilePoints = new List<profilePoint> ();

        // Both polylines are temporary, and the using declarations dispose them when their scope
        // ends.
        using var centerLine = this.toPolyline();

        foreach (var cs in this.CrossSections)
        {

            using var csLine = cs.toPolyline();

            Point3dCollection intPts = new Point3dCollection();
            centerLine.IntersectWith(csLine, Intersect.OnBothOperands, intPts, IntPtr.Zero, IntPtr.Zero);

            // A cross section that never meets the centerline yields no profile point.
            if (intPts.Count == 0) continue;

            // If the lines cross more than once, only the first intersection found is used.
            var intPt = intPts.Cast<Point3d>().First();

            double distance = cs.Alignment2D.GetDistAtPoint(intPt, 2);

            // double.Parse throws if Station is not a number in the current culture's format.
            double station = double.Parse(cs.Station);

            var profPoint = new profilePoint(station, distance);


            
            profPoint.rwe = cs.WaterElevation;

            profPoint.rightBank = intPts.Cast<Point3d>().First().Z;

            profilePoints.Add(profPoint);

        }
            return profilePoints;
    }

}
