/*
 * Adds drawing commands built on NetTopologySuite geometry: a Voronoi command turns selected point
 * entities into closed polylines on a VORONOI layer, and a polygonize command collects selected
 * lightweight polylines and hands their ids to a dialog. A static helper builds an Arc through
 * three points in the current UCS plane. Both commands pass a license check and a drawing version
 * check before they prompt for a selection. The Voronoi command then reads positions, builds the
 * diagram and writes all cells inside one transaction that is committed at the end.
 */
using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using NetTopologySuite;
using NetTopologySuite.Features;
using NetTopologySuite.Geometries;
using NetTopologySuite.IO;
using NetTopologySuite.IO.Esri;
using NetTopologySuite.Operation.Union;
using NetTopologySuite.Simplify;
using NetTopologySuite.Triangulate;
using Newtonsoft.Json.Linq;
using CYLAVIO;
using CYLAVIO.Helpers;
using CYLAVIO.Views.Geometry_views;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Windows;
using System.Xml.Linq;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.Runtime;
using Document = LanlaZa.ApplicationServices.Document;
using Editor = LanlaZa.EditorInput.Editor;

namespace Singletons
{
    internal partial class PolylineCommands
    {
        /// <summary>
        /// Returns an Arc through startPoint, pointOnArc and endPoint. If the circle step finds
        /// fewer than two intersections, it writes a message and returns a default Arc. The radius
        /// only drives that intersection step, because the returned arc takes its center and radius
        /// from the three-point construction.
        /// </summary>
        public static Arc CreateTangentArc(Point3d startPoint, Point3d endPoint, double radius, Point3d pointOnArc)
        {
            Document doc = LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
            Editor ed = doc.Editor;
            Arc arc = new Arc();

            Matrix3d ucs = ed.CurrentUserCoordinateSystem;
            CoordinateSystem3d ucsSystem = ucs.CoordinateSystem3d;
            // The UCS Z axis is the normal for the helper circles, so the construction runs in the
            // current UCS plane rather than in world XY.
            Vector3d normal = ucsSystem.Zaxis;

            // Circles of the given radius around both end points
            CircularArc3d startCircle = new CircularArc3d(startPoint, normal, radius);
            CircularArc3d endCircle = new CircularArc3d(endPoint, normal, radius);
            // Two circles of equal radius around the end points meet where a circle of that radius
            // could pass through both ends. If the points are more than 2 × radius apart, the
            // circles do not meet.
            Point3d[] intersections = startCircle.IntersectWith(endCircle);
            if (intersections == null)
            {
                ed.WriteMessage("\nNo intersection found.");
                return arc;
            }
            startCircle.Dispose();
            endCircle.Dispose();

            // When the ends are exactly 2 × radius apart the circles touch at one point, and this
            // check also treats that case as no solution.
            if (intersections.Length < 2)
            {
                ed.WriteMessage("\nNo intersection found.");
                return arc;
            }

            // Pick the center on the side given by the normal
            Point3d center = intersections[0];
            Vector3d toStart = startPoint - center;
            Vector3d toEnd = endPoint - center;
            // The cross product of the two radius vectors points along the normal when start to
            // end runs counterclockwise about the center. A negative dot product selects the other
            // intersection.
            Vector3d direction = toStart.CrossProduct(toEnd);
            if (direction.DotProduct(normal) < 0.0)
            {
                center = intersections[1];
            }

            CircularArc3d centerCircle = new CircularArc3d(center, normal, radius);
            double startParam = centerCircle.GetParameterOf(startPoint);
            double endParam = centerCircle.GetParameterOf(endPoint);
            double midParam = (startParam + endParam) * 0.5;
            centerCircle.Dispose();

            // Arc through the three points
            CircularArc3d threePointArc = new CircularArc3d(startPoint, pointOnArc, endPoint);
            direction = threePointArc.ReferenceVector;
            // CircularArc3d angles are measured from its ReferenceVector, while Arc angles are
            // measured from the plane's X axis, so adding the reference vector's angle converts
            // between them. For example, a reference at 90° with StartAngle 0 gives an Arc start
            // of 90°.
            double angle = direction.AngleOnPlane(new Plane(threePointArc.Center, threePointArc.Normal));
            arc = new Arc(threePointArc.Center, threePointArc.Normal, threePointArc.Radius, threePointArc.StartAngle + angle, threePointArc.EndAngle + angle);
            return arc;
        }

        /// <summary>
        /// This command builds one closed polyline per Voronoi cell of the selected points, clipped
        /// to the rectangle the points span.
        /// </summary>
        [CommandMethod("CYLAVIO", "THS_SP", null, CommandFlags.Modal, null, "https://help.example/cylavio/docs/spcadhelp/geometry/ths_sp/",
                "Create Voronoi Polygons")]
        public void CreateVoronoiPolygons()
        {
            Document doc = LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            Editor ed = doc.Editor;

            //Check for license
            if ((!SingletonHolder07814.CheckLicense(CYLAVIO.EntryPoint.LicenseKey)))
            {
                ed.WriteMessage("Inlicensed version" + CYLAVIO.Views.Translator.Translate("AutoCAD Marine"));
                return;
            }
            long dwg_ver;
            dwg_ver = Utilities.dwg_version(db);
            // When Utilities.dwg_version reports 2013, the command shows a translated message box
            // and changes nothing.
            if (dwg_ver == 2013)
            {
                System.Windows.MessageBox.Show(CYLAVIO.Views.Translator.Translate("err_command_not_support_in_old_vesions"));
                return;
            }

            // The DXF start-code filter limits the selection to POINT entities.
            TypedValue[] typedValues = new TypedValue[] { new TypedValue((int)DxfCode.Start, "POINT") };
            PromptSelectionOptions pso = new PromptSelectionOptions();
            SelectionFilter filter = new SelectionFilter(typedValues);

            PromptSelectionResult selRes = ed.GetSelection(filter);
            if (selRes.Status != PromptStatus.OK) return;
            SelectionSet selSet = selRes.Value;

            // The layer is created before the transaction so that each new polyline can be
            // assigned to it by name.
            db.AddLayer("VORONOI", true, (short)7);

            // The extents grow with every position that is read and later become the clip
            // envelope, so no cell extends past the bounding rectangle of the input points.
            Extents3d ext = new Extents3d();
            using (Transaction trans = db.TransactionManager.StartTransaction())
            {
                BlockTable blockTable = trans.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
                BlockTableRecord space = trans.GetObject(blockTable[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;

                List<NetTopologySuite.Geometries.Point> points = new List<NetTopologySuite.Geometries.Point>();
                List<Coordinate> coords = new List<Coordinate>();

                foreach (SelectedObject obj in selSet)
                {
                    Entity ent = (Entity)trans.GetObject(obj.ObjectId, OpenMode.ForWrite);
                    if (ent is DBPoint)
                    {
                        DBPoint pnt = ent as DBPoint;
                        // Z is set to zero, so the diagram is planar whatever the elevation of the
                        // points.
                        points.Add(new NetTopologySuite.Geometries.Point(pnt.Position.X, pnt.Position.Y, 0));
                        ext.AddPoint(pnt.Position);
                    }
                    else
                    {
                        BlockReference blockRef = ent as BlockReference;
                        points.Add(new NetTopologySuite.Geometries.Point(blockRef.Position.X, blockRef.Position.Y, 0));
                        ext.AddPoint(blockRef.Position);
                    }
                }
                GeometryFactory factory = new GeometryFactory();
                MultiPoint multiPoint = factory.CreateMultiPoint(points.ToArray());

                // Tolerance is the builder's snapping distance in drawing units, and sites closer
                // than 0.001 can merge into fewer cells than points.
                VoronoiDiagramBuilder triangulationBuilder = new VoronoiDiagramBuilder() { Tolerance = 0.001 };
                triangulationBuilder.SetSites(multiPoint);
                triangulationBuilder.ClipEnvelope = new Envelope(ext.MinPoint.X, ext.MaxPoint.X, ext.MinPoint.Y, ext.MaxPoint.Y);

                // GetDiagram returns a collection of polygons, one for each Voronoi site.
                GeometryCollection triangles = (GeometryCollection)triangulationBuilder.GetDiagram(factory);

                string barObject = CYLAVIO.Views.Translator.Translate("Progress");
                int totalProgress = points.Count;
                int currentProgress = 0;
                ProgressMeter progressMeter = new ProgressMeter();
                progressMeter.Start(CYLAVIO.Views.Translator.Translate("Progress"));
                // Both the meter limit and the status-bar percentage are based on the point count.
                // For example, with 4 points the second cell reports 2 / 4 × 100 = 50.
                progressMeter.SetLimit(points.Count);

                foreach (Geometry triangle in triangles.Geometries)
                {
                    // Create a new polyline entity for each polygon
                    Polyline polyline = new Polyline();

                    // Add each coordinate of the polygon to the polyline vertices
                    Point2d pointTemp = new Point2d();
                    // A polygon's coordinate list repeats its first coordinate at the end, so the
                    // last entry is skipped and the ring is closed through the Closed property
                    // instead.
                    for (int i = 0; i < (triangle.Coordinates.Length - 1); i++)
                    {
                        pointTemp = new Point2d(triangle.Coordinates[i].X, triangle.Coordinates[i].Y);
                        polyline.AddVertexAt(i, pointTemp, 0, 0, 0);
                    }

                    // Add the new polyline to the model space
                    ObjectId polylineId = space.AppendEntity(polyline);
                    trans.AddNewlyCreatedDBObject(polyline, true);
                    polyline.Closed = true;
                    polyline.Layer = "VORONOI";

                    // Update the progress by 1
                    currentProgress = currentProgress + 1;
                    double progress = (double)currentProgress / totalProgress * 100;

                    StatusBarProgressReporter.UpdateProgress(barObject, progress);
                    progressMeter.MeterProgress();
                    // DoEvents lets the host UI repaint the progress display while this loop holds
                    // the command thread.
                    System.Windows.Forms.Application.DoEvents();
                    System.Windows.Forms.Application.DoEvents();
                }
                progressMeter.Stop();

                // No cell reaches the drawing until this commit, so an exception earlier disposes
                // the transaction and discards every polyline.
                trans.Commit();
            }
            LanlaZa.ApplicationServices.Application.UpdateScreen();
        }

        /// <summary>
        /// This command selects lightweight polylines and leaves the polygonizing work to the
        /// Polygonize_View dialog.
        /// </summary>
        [CommandMethod("CYLAVIO", "POLYGONIZE_SP", null, CommandFlags.Modal, null, "https://help.example/cylavio/docs/spcadhelp/analysis/jpgl_sp/",
          "Polygonize")]
        public static void Polygonize()
        {
            Document doc = LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            Editor ed = doc.Editor;

            //Check for license
            if ((!SingletonHolder07814.CheckLicense(CYLAVIO.EntryPoint.LicenseKey)))
            {
                ed.WriteMessage("Inlicensed version" + CYLAVIO.Views.Translator.Translate("AutoCAD Marine"));
                return;
            }

            long dwg_ver;
            dwg_ver = Utilities.dwg_version(db);
            if (dwg_ver == 2013)
            {
                System.Windows.MessageBox.Show(CYLAVIO.Views.Translator.Translate("err_command_not_support_in_old_vesions"));
                return;
            }

            TypedValue[] typedValues = new TypedValue[] { new TypedValue((int)DxfCode.Start, "LWPOLYLINE") };
            PromptSelectionOptions pso = new PromptSelectionOptions();
            SelectionFilter filter = new SelectionFilter(typedValues);

            PromptSelectionResult selRes = ed.GetSelection(filter);
            if (selRes.Status != PromptStatus.OK) return;
            SelectionSet selSet = selRes.Value;
            // Only object ids are passed on, with no open entities, and the dialog is shown
            // modally, so the command returns once it closes.
            ObjectId[] Idss = selSet.GetObjectIds();

            Polygonize_View Polygonize = new Polygonize_View(Idss);
            bool? result = Polygonize.ShowDialog();
        }
    }
}
