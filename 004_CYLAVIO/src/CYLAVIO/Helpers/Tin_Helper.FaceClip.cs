/*
 * Clips a triangulated surface to a boundary polyline and returns the surviving triangles as
 * faces. It also picks evenly spaced colors from a ramp, one per elevation class. The boundary's
 * vertices take their elevation from the existing faces under them and form a closed contour. Mesh
 * triangles whose corners all have nonzero Z are broken into edge segments. Those segments are
 * clipped by the contour, and each resulting triangle is kept only if its centroid lies inside the
 * boundary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.Runtime;
using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using CYLAVIO.Settings;
using CYLAVIO.Extensions;
using TriangleNet;
using TriangleNet.Geometry;
using TriangleNet.Meshing;
using TriangleNet.Topology;

namespace CYLAVIO.Helpers
{
    public partial class Tin_Helper
    {
        /// <summary>
        /// Returns an empty list when clipping yields no mesh and null when any exception is
        /// thrown, so callers must handle both. Each returned Face is new and not yet in any
        /// database, so ownership passes to the caller.
        /// </summary>
        public static List<Teigha.DatabaseServices.Face> clipTin(List<Teigha.DatabaseServices.Face> AllFaces, IMesh mesh1, Polyline boundary, string tinName)
        {
            Document acDoc = Application.DocumentManager.MdiActiveDocument;
            Database acCurDb = acDoc.Database;
            Editor ed = acDoc.Editor;

            // These starting extremes are replaced by the face list's own maximum and minimum
            // after clipping.
            double MinimumElevation = 1e+308;
            double MaximumElevation = -1e+308;

            List<Face> outFaces = new List<Face>();
            List<Face> AllFace = new List<Face>();
            List<Face> zoneFaces = new List<Face>();
            ResultBuffer rbFrom = new ResultBuffer();
            List<Point3d> zoneP3ds = new List<Point3d>();

            Point3dCollection ptcol = boundary.get3DPointCollection();
            List<TriangleNet.Geometry.Vertex> vertexList = new List<TriangleNet.Geometry.Vertex>();
            List<Segment> segmentsList;
            ProgressMeter progress;

            // A boundary vertex that lies on none of the faces is skipped, so the contour can have
            // fewer points than the polyline.
            for (int i = 0; i < boundary.NumberOfVertices; i += 1)
            {
                Point2d bndPoint = boundary.GetPoint2dAt(i);
                Face aface = AllFaces.getPointFace(bndPoint);
                if (aface != null)
                {
                    double Zvalue = aface.getZ(bndPoint);
                    TriangleNet.Geometry.Vertex v = new TriangleNet.Geometry.Vertex(bndPoint.X, bndPoint.Y);
                    v.Z = Zvalue;
                    vertexList.Add(v);
                }
            }
            // The first vertex is repeated to close the ring, but only when at least two vertices
            // were found.
            if (vertexList.Count > 1)
                vertexList.Add(vertexList.First());
            segmentsList = new List<Segment>();

            foreach (var triangle in mesh1.Triangles)
            {
                TriangleNet.Geometry.Vertex p0 = triangle.GetVertex(0);
                TriangleNet.Geometry.Vertex p1 = triangle.GetVertex(1);
                TriangleNet.Geometry.Vertex p2 = triangle.GetVertex(2);

                Point3d pp0 = new Point3d(p0.X, p0.Y, p0.Z);
                Point3d pp1 = new Point3d(p1.X, p1.Y, p1.Z);
                Point3d pp2 = new Point3d(p2.X, p2.Y, p2.Z);
                // Any triangle with a corner at exactly zero elevation is left out and adds no
                // segments.
                if (pp0.Z != 0.0 && pp1.Z != 0.0 && pp2.Z != 0.0)
                {
                    // The Face only carries the triangle's corners into its edge segments; it is
                    // never added to the database, so it is disposed straight away.
                    using (Face f = new Face(pp0, pp1, pp2, pp2, false, false, false, false))
                    {
                        segmentsList.AddRange(f.getSegments());
                    }
                }

            }
            progress = new ProgressMeter();
            progress = new ProgressMeter();
            // The limit of three matches two ticks in the loop below plus one tick after the clip
            // finishes.
            progress.SetLimit(3);
            progress.Start("Clipping Tin");
            for (int zone = 0; zone < 2; zone += 1)
            {
                progress.MeterProgress();
                // Pumping messages and refreshing the screen let the meter redraw while this long
                // call runs on the UI thread.
                System.Windows.Forms.Application.DoEvents();
                Application.UpdateScreen();
            }

            try
            {
                // The contour uses boundary marker 1 and is built from the elevated boundary
                // vertices collected above.
                Contour c1 = new Contour(vertexList, 1, true);
                IMesh the_mesh1 = null;
                the_mesh1 = segmentsList.Clip(c1);
                progress.MeterProgress();
                System.Windows.Forms.Application.DoEvents();
                Application.UpdateScreen();
                progress.Stop();

                AllFace = new List<Face>();

                // A null result shows a message and returns the still-empty list instead of null.
                if (the_mesh1 == null)
                {
                    System.Windows.Forms.MessageBox.Show("OPs Null meash1337: " + "\r\n" + "Resulting in Null Tin; Probably, need a Holes (block) Added");
                    return AllFace;
                }

                foreach (var triangle in the_mesh1.Triangles)
                {
                    TriangleNet.Geometry.Vertex p0 = triangle.GetVertex(0);
                    TriangleNet.Geometry.Vertex p1 = triangle.GetVertex(1);
                    TriangleNet.Geometry.Vertex p2 = triangle.GetVertex(2);

                    Point3d pp0 = new Point3d(p0.X, p0.Y, p0.Z);
                    Point3d pp1 = new Point3d(p1.X, p1.Y, p1.Z);
                    Point3d pp2 = new Point3d(p2.X, p2.Y, p2.Z);
                    // The zero-elevation filter is applied again, because clipping can create
                    // triangles with corners where Z is zero.
                    if (pp0.Z != 0.0 && pp1.Z != 0.0 && pp2.Z != 0.0)
                    {
                        Face f = new Face(pp0, pp1, pp2, pp2, false, false, false, false);
                        f.Layer = Layers.TinLayer;
                        Point3d mpt = f.getfaceCentroid();
                        // The centroid test removes triangles that the clip left outside a concave
                        // boundary.
                        if (mpt.InsidePolygon(boundary))
                        {
                            f.Layer = Layers.TinLayer;
                            AllFace.Add(f);
                        }
                    }
                }

                ObjectIdCollection oids = new ObjectIdCollection();

                MaximumElevation = AllFace.getMaxZ();
                MinimumElevation = AllFace.getMinZ();
                ResultBuffer rb = new ResultBuffer();
                rb.Add(new TypedValue(1001, Settings.XdataApps.xDataTinApp));
                ResultBuffer rbTo1 = rb;
                int num = 1000;
                String[] all1 = new String[5]
                {
                     tinName,
                     "",
                     MaximumElevation.ToString(),
                     "",
                     MinimumElevation.ToString()
                };
                rbTo1.Add(new TypedValue(num, String.Concat(all1)));
                ResultBuffer rbTo = rb;

                return AllFace;
            }
            catch (System.Exception)
            {
                System.Windows.Forms.MessageBox.Show("Error while clipping the Tin");
                return null;
            }
        }
        /// <summary>
        /// Picks one ramp entry per class, spread from the first entry to the last. With 10 ramp
        /// colors and 4 classes, the step is 9 / 3.0 = 3, giving indices 0, 3, 6 and 9. The ramp
        /// must not be empty.
        /// </summary>
        public static List<int> getUpdateColors(double MaximumElevation, double MinimumElevation, double NumOfClasses, List<int> selColorRamp)
        {
            List<int> updatedColors = new System.Collections.Generic.List<int>();
            int count = selColorRamp.Count;
            double zinterval = (MaximumElevation - MinimumElevation) / (NumOfClasses);

            double colorItter = 254;
            // With a single class, the step of 254 never matters, because the only index used is 0
            // × 254 = 0.
            if (NumOfClasses > 1)
                colorItter = (count - 1) / (NumOfClasses - 1);
            for (int i = 0; i < NumOfClasses; i += 1)
            {
                // Rounding lets a fractional step still land on valid indices. For example, 5
                // colors and 4 classes give a step of 4/3 and indices 0, 1, 3 and 4, so the last
                // class always takes the last color.
                int indexofsearch = (int)Math.Round((i) * colorItter);
                int selnobj = selColorRamp[indexofsearch];
                updatedColors.Add(selnobj);
            }
            return updatedColors;
        }

    }
}
