/*
 * Clips a triangulated surface to a polyline boundary and returns the triangles inside it. clipTin
 * takes boundary elevations from the existing faces, turns usable triangles of mesh1 into
 * outlines, and clips those against a contour of the sampled boundary points. It keeps each
 * resulting triangle whose centroid lies inside the boundary. A progress meter runs around the
 * clip. A null clip result gives an empty list, while an exception gives null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CYLAVIO.Models.Topography;
using Manage = LanlaZa.ApplicationServices.Application;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using System.Windows.Forms;
using LanlaZa.EditorInput;
using LanlaZa.Graphics;
using Brush = Teigha.Colors.Brush;
using Pen = Teigha.Colors.Pen;
using LanlaZa.Colors;
using TriangleNet.Geometry;
using TriangleNet.Meshing;
using re = CYLAVIO.Properties.Resources;
using TriangleNet.Smoothing;
using TriangleNet.IO;
using Teigha.Runtime;
using LanlaZa.Interop;
using TriangleNet.Meshing.Algorithm;
using Mesh = TriangleNet.Mesh;
using TriangleNet;
using TriangleNet.Topology;
using TriangularIrregularNetwork = CYLAVIO.Models.Topography.TriangularIrregularNetwork;
using System.Xml.Linq;

namespace CYLAVIO.Helpers
{
    public partial class Tin_Helper
    {
        /// <summary>
        /// Works on the active document; AllFaces supplies elevations for boundary points, and
        /// mesh1 supplies the triangles to clip.
        /// </summary>
        public static List<TriFace> clipTin(List<TriFace> AllFaces, IMesh mesh1, Polyline boundary, string tinName)
        {
            var doc = Manage.DocumentManager.MdiActiveDocument;
            var db = doc.Database;
            var ed = doc.Editor;

            // These start at opposite extremes but are replaced by the kept faces' real range once
            // clipping succeeds.
            double minZ = Constant.LargeNumber;
            double maxZ = Constant.LargeNumber * -1;

            //create clip boundary vertices
            List<TriangleNet.Geometry.Vertex> CutVertices = new List<TriangleNet.Geometry.Vertex>();
            Point3dCollection boundaryVertices = helperWpf.vertexCollection(boundary);
            // Each boundary vertex takes its elevation from the face containing it; vertices
            // outside every face, or with elevation outside Asmall..Alarge, are dropped, so the
            // contour can have fewer points than the boundary.
            for (int i = 0; i < boundary.NumberOfVertices; i += 1)
            {
                Point2d pnt2d = boundary.GetPoint2dAt(i);
                TriFace AA = Tin_Helper.isPointInFaceList(AllFaces, pnt2d);
                if (AA != null)
                {
                    double AAz = Tin_Helper.getPointElevationInTriFace(AA, pnt2d);
                    if (AAz > Constant.Alarge || AAz < Constant.Asmall) continue;
                    var ptt = new TriangleNet.Geometry.Vertex(pnt2d.X, pnt2d.Y);
                    ptt.Z = AAz;
                    CutVertices.Add(ptt);
                }
            }

            // The first point is repeated only when more than three points survived; with three or
            // fewer the list stays open.
            if (CutVertices.Count > 3) CutVertices.Add(CutVertices.First()); //we need the boundary to be closed

            List<Segment> Csegments = new List<Segment>();
            using (var enm = mesh1.Triangles.GetEnumerator())
            {
                while (enm.MoveNext())
                {
                    Triangle tri = enm.Current;
                    var VA = tri.GetVertex(0);
                    var VB = tri.GetVertex(1);
                    var VC = tri.GetVertex(2);

                    Point3d p1 = new Point3d(VA.X, VA.Y, VA.Z);
                    Point3d p2 = new Point3d(VB.X, VB.Y, VB.Z);
                    Point3d p3 = new Point3d(VC.X, VC.Y, VC.Z);

                    // Triangles with any corner above Alarge or at exactly zero elevation are left
                    // out of the clip input.
                    if (p1.Z > Constant.Alarge || p2.Z > Constant.Alarge || p3.Z > Constant.Alarge) continue;
                    if ((p1.Z == 0 || p2.Z == 0 || p3.Z == 0)) continue;
                    // Repeating p3 as the fourth corner makes the Face a triangle; it is disposed
                    // once its outline is taken.
                    using (Teigha.DatabaseServices.Face f = new Teigha.DatabaseServices.Face(p1, p2, p3, p3, true, true, true, true))
                    {
                        Csegments.Add(f.ToPolyline());
                    }
                }
            }
            ProgressMeter meter = new ProgressMeter();
            meter = new ProgressMeter();
            meter.SetLimit(100);

            meter.Start(re.ClppingTin);

            // Ten meter steps, with message pumping and a screen refresh, run before the clip so
            // the bar is drawn while the clip is computed.
            for (int i = 0; i < 100; i += 10)
            {
                meter.MeterProgress();
                Application.DoEvents();
                Manage.UpdateScreen();
            }

            try
            {
                // The contour is built from the sampled boundary points with marker 1 and the flag
                // set to true.
                Contour B1 = new TriangleNet.Geometry.Contour(CutVertices, 1, true);
                IMesh m1 = null;
                m1 = Csegments.Clip(B1);
                meter.MeterProgress();
                Application.DoEvents();
                Manage.UpdateScreen();
                meter.Stop();
                List<TriFace> newFaceList = new List<TriFace>(); // get only faces that are inside
                // Callers must expect an empty list here but null from the catch below.
                if (m1 == null)
                {
                    MessageBox.Show("");
                    return newFaceList;
                }
                using (var enum2 = m1.Triangles.GetEnumerator())
                {
                    while (enum2.MoveNext())
                    {
                        Triangle tri1 = enum2.Current;

                        var VA = tri1.GetVertex(0);
                        var VB = tri1.GetVertex(1);
                        var VC = tri1.GetVertex(2);

                        Point3d p1 = new Point3d(VA.X, VA.Y, VA.Z);
                        Point3d p2 = new Point3d(VB.X, VB.Y, VB.Z);
                        Point3d p3 = new Point3d(VC.X, VC.Y, VC.Z);

                        // Zero elevation again marks a corner to discard, so triangles touching
                        // such points never reach the result.
                        if (p1.Z == 0 || p2.Z == 0 || p3.Z == 0) continue;

                        if (p1.Z != 0 && p2.Z != 0 && p3.Z != 0)
                        {
                            var cf1 = new TriFace(p1, p2, p3);
                            var cf1Center = cf1.GetCentroid();
                            // The centroid test drops clipped triangles that lie outside the
                            // boundary polyline itself.
                            if (cf1Center.IsInPolygon(boundary)) newFaceList.Add(cf1);
                        }
                    }
                }

                ObjectIdCollection objids = new ObjectIdCollection();
                // The range comes only from the kept faces.
                minZ = TriFace.getMinZ(newFaceList);
                maxZ = TriFace.getMaxZ(newFaceList);
                ResultBuffer rb1 = new ResultBuffer();
                rb1.Add(new TypedValue((int)DxfCode.ExtendedDataRegAppName, Settings.XdataApps.xDataTinApp));

                ResultBuffer rb = rb1;
                // The string joins name and range with "X"; for tin "T1" with Z from 10.5 to 42 it
                // reads "T1X10.5X42".
                rb.Add(new TypedValue((int)DxfCode.ExtendedDataAsciiString, tinName + "X" + minZ.ToString() + "X" + maxZ.ToString()));

                return newFaceList;
            }
            catch (System.Exception)
            {
                MessageBox.Show("");
                return null;
            }

        }

    }
}
