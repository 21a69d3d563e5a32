/*
 * Clips a TIN surface stored as 3DFACE entities to a user-picked polyline and rebuilds the faces
 * inside it. The TIN name comes from the xdata of a picked face or group, and every 3DFACE in the
 * drawing whose xdata names that TIN is collected. Each boundary vertex gets the Z of the face
 * that contains it, and these points form a hull that constrains a TriangleNet mesh of the old
 * face edges. The old faces are erased and the new ones created under one outer transaction. New
 * faces are kept only if their three Z values pass a check and their centroid lies inside the
 * boundary, and they carry xdata with the name, the min/max elevation and the unification code.
 */
using System;
using System.Collections.Generic;
using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using CYLAVIO;
using CYLAVIO.Models.Topography;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.Runtime;
using TriangleNet.Geometry;
using TriangleNet.Meshing;

namespace Singletons
{
    internal partial class TopographyCommands
    {
        public static void CreateTinSurface()
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            Editor ed = doc.Editor;

            // Unlicensed sessions get a message, and the command ends before any prompt or
            // database change.
            if (!CYLAVIO.EntryPoint.LicenseKey.IsValid)
            {
                ed.WriteMessage("\n" + SlotHolder076.FormatValue("info_not_available_in_hichcad_version_until_now_only_works_in_ingbc_ter1ead_yapayin_version_of_0a63d0d8"));
                return;
            }

            long tinCount = SlotHolder114.GetEntityId(db);
            // The count read from the database is compared with a stored constant; on a match an
            // alert is shown and nothing is changed.
            if (tinCount == ResourceConstants.ReadInt32(227644))
            {
                Application.ShowAlertDialog(SlotHolder076.FormatValue(StringTable.ReadInternedString(159045)));
                return;
            }

            // One system variable is set before the TIN xdata application is registered and
            // another after it; the first is set again to a different stored value only after a
            // successful rebuild near the end.
            Application.SetSystemVariable(StringTable.ReadInternedString(159831), ResourceConstants.ReadInt32(227648));
            RegisterApplication(CYLAVIO.Settings.XdataApps.xDataTinApp);
            Application.SetSystemVariable(StringTable.ReadInternedString(158488), ResourceConstants.ReadInt32(227652));

            // Ask the user for a face of the TIN
            PromptEntityOptions peo = new PromptEntityOptions("\n" + SlotHolder076.FormatValue("select_the_tin"));
            peo.SetRejectMessage("\n" + SlotHolder076.FormatValue(StringTable.ReadInternedString(175623)));
            // Both single faces and groups can be picked, since only the TIN name in the picked
            // object's xdata is used.
            peo.AddAllowedClass(typeof(Teigha.DatabaseServices.Face), false);
            peo.AddAllowedClass(typeof(Teigha.DatabaseServices.Group), false);
            PromptEntityResult per = ed.GetEntity(peo);
            if (per == null)
                return;

            if (per.Status != PromptStatus.OK)
                return;

            ObjectId id = per.ObjectId;

            ResultBuffer buffer_data = id.GetXDataForApplication(CYLAVIO.Settings.XdataApps.xDataTinApp);
            double x = 0, y = 0;
            string tin_name = "";

            // Without xdata for the TIN application, tin_name stays empty, and the face scan below
            // then matches faces against an empty name.
            if (buffer_data != null)
            {
                TypedValue[] xdata_array = buffer_data.AsArray();
                // Element 0 of the buffer is the application name, so element 1 holds the
                // delimited text; the name is taken only when the split yields more parts than a
                // stored minimum.
                string raw = xdata_array[1].Value.ToString();

                string[] parts = raw.Split(new char[] { (char)ResourceConstants.ReadInt32(227700) });

                if (parts.Length > ResourceConstants.ReadInt32(227704))
                {
                    tin_name = parts[ResourceConstants.ReadInt32(227708)];
                }
            }

            ObjectIdCollection faceIds = GetTinFaceIds(tin_name);

            TypedValue[] faceFilter = new TypedValue[]
            {
                new TypedValue((int)DxfCode.Start, "3DFACE")
            };
            // p is declared outside the transaction because the vertex sampling and the centroid
            // test run after the read transaction has been disposed.
            Teigha.DatabaseServices.Polyline p = null;

            ObjectId boundaryId = SelectPolyline(SlotHolder076.FormatValue(StringTable.ReadInternedString(191853)));
            if (boundaryId == ObjectId.Null)
                return;

            List<TriFace> triFaces = new List<TriFace>();
            List<Segment> segments = new List<Segment>();
            List<NetTopologySuite.Geometries.Triangle> trianges2d = new List<NetTopologySuite.Geometries.Triangle>();
            bool unified = false;
            int unifCode = 0;
            string layerName = "";

            Transaction trDb = db.TransactionManager.StartTransaction();

            try
            {
                Teigha.DatabaseServices.Polyline boundary = (Teigha.DatabaseServices.Polyline)trDb.GetObject(boundaryId, OpenMode.ForRead);
                // The clone is not database resident, so it stays usable after trDb is disposed,
                // and setting its elevation changes only the copy, never the picked polyline.
                p = boundary.Clone() as Teigha.DatabaseServices.Polyline;
                p.Elevation = ResourceConstants.ReadDouble(227736);

                Point3dCollection boundaryPoints = ProfileBuilder.GetPolylinePoints(p);
                SelectionFilter polyFilter = new SelectionFilter(faceFilter);
                // Selects every 3DFACE in the drawing, and the xdata test below keeps those of the
                // chosen TIN; if the selection has no value, the command ends here.
                PromptSelectionResult psr = ed.SelectAll(polyFilter);
                if (psr.Value == null)
                    return;

                foreach (SelectedObject sOb in psr.Value)
                {
                    Teigha.DatabaseServices.Face obn = (Teigha.DatabaseServices.Face)trDb.GetObject(sOb.ObjectId, OpenMode.ForRead);

                    ResultBuffer buffer_data2 = obn.GetXDataForApplication(CYLAVIO.Settings.XdataApps.xDataTinApp);
                    if (buffer_data2 != null)
                    {
                        TypedValue[] xdata_array = buffer_data2.AsArray();
                        // Two xdata layouts are handled: when the array has the stored length,
                        // name and code are both fields of the delimited element 1; otherwise
                        // element 1 is the whole name.
                        if (xdata_array.Length == ResourceConstants.ReadInt32(227748))
                        {
                            string[] nameParts = xdata_array[1].Value.ToString().Split(new char[] { (char)ResourceConstants.ReadInt32(227764) });
                            if (nameParts.Length > ResourceConstants.ReadInt32(227768))
                            {
                                if (nameParts[ResourceConstants.ReadInt32(227772)] == tin_name)
                                {
                                    // Each matching face overwrites unifCode, unified and
                                    // layerName, so the last match decides them; a negative code
                                    // leaves unified as an earlier face set it. For example, codes
                                    // 0 then 3 end with unified true.
                                    unifCode = Convert.ToInt32(nameParts[ResourceConstants.ReadInt32(227776)]);
                                    if (unifCode > 0) unified = true;
                                    if (unifCode == 0) unified = false;
                                    layerName = obn.Layer;

                                    // Each face is kept three ways: as a TriFace carrying its
                                    // ObjectId for the Z lookup and the later erase, as a segment
                                    // that constrains the triangulation, and as a 2D triangle.
                                    TriFace triFace = TriFace.cThreeDFaceToTriFace(obn);
                                    triFace.id = obn.ObjectId;
                                    triFaces.Add(triFace);
                                    segments.Add(TriFace.cThreeDFaceToTriSegment(obn));
                                    trianges2d.Add(TriFace.cThreeDFaceToTriangle(obn));
                                }
                            }
                        }
                        else
                        {
                            if (xdata_array[1].Value.ToString() == tin_name)
                            {
                                // In this layout the code is a field of a split element when it
                                // has enough parts, and otherwise the whole of element 2.
                                string[] codeParts = xdata_array[ResourceConstants.ReadInt32(227800)].Value.ToString().Split(new char[] { (char)ResourceConstants.ReadInt32(227812) });
                                if (codeParts.Length > ResourceConstants.ReadInt32(227816))
                                    unifCode = Convert.ToInt32(codeParts[ResourceConstants.ReadInt32(227820)]);
                                else
                                    unifCode = Convert.ToInt32(xdata_array[2].Value.ToString());
                                if (unifCode > 0) unified = true;
                                if (unifCode == 0) unified = false;
                                layerName = obn.Layer;

                                TriFace triFace = TriFace.cThreeDFaceToTriFace(obn);
                                triFace.id = obn.ObjectId;
                                triFaces.Add(triFace);
                                segments.Add(TriFace.cThreeDFaceToTriSegment(obn));
                                trianges2d.Add(TriFace.cThreeDFaceToTriangle(obn));
                            }
                        }
                    }
                }

                // The transaction only read objects, so committing just ends it.
                trDb.Commit();
            }
            finally
            {
                if (trDb != null) trDb.Dispose();
            }

            // Boundary vertices with elevations taken from the TIN
            string progressTitle = SlotHolder076.FormatValue(StringTable.ReadInternedString(191872));
            int sayi = p.NumberOfVertices;
            int intCompleted = 1;

            ProgressMeter tMeter = new ProgressMeter();
            tMeter.SetLimit(p.NumberOfVertices);
            tMeter.Start(SlotHolder076.FormatValue(StringTable.ReadInternedString(191872)));

            List<TriangleNet.Geometry.Vertex> hullPoints = new List<TriangleNet.Geometry.Vertex>();

            // A boundary vertex lying in no TIN face is dropped, so hullPoints can hold fewer
            // points than the polyline has vertices.
            for (int i = 0; i < p.NumberOfVertices; i++)
            {
                Point2d pt = p.GetPoint2dAt(i);

                TriFace triFace = FindTriFaceContainingPoint(triFaces, pt);

                if (triFace != null)
                {
                    double z = triFace.GetZAt(pt);
                    var hullPoint = new TriangleNet.Geometry.Vertex(pt.X, pt.Y);
                    hullPoint.Z = z;
                    hullPoints.Add(hullPoint);
                }

                intCompleted++;
                // intCompleted starts at 1 and is incremented before use, so with 4 vertices the
                // first pass reports 2/4*100 = 50; DoEvents and UpdateScreen let the UI repaint
                // during the loop.
                double lastPersentage = (double)intCompleted / (double)sayi * 100.0;
                ReportProgress(progressTitle, lastPersentage);
                tMeter.MeterProgress();
                System.Windows.Forms.Application.DoEvents();
                Application.UpdateScreen();
            }
            tMeter.Stop();

            // Holds the erase of the old faces until the new ones are saved; disposed without a
            // commit it undoes the erase, so a failed rebuild keeps the old surface.
            Transaction rebuild = null;
            try
            {
                // The contour is built from the sampled hull points, with its marker and flag read
                // from stored constants.
                Contour hullPolygon = new Contour(hullPoints, ResourceConstants.ReadInt32(227868), ResourceConstants.ReadInt32(227872) != 0);
                IMesh mesh = null;

                ProgressMeter uMeter = new ProgressMeter();
                progressTitle = SlotHolder076.FormatValue(StringTable.ReadInternedString(160444));
                uMeter.SetLimit(ResourceConstants.ReadInt32(227876));
                uMeter.Start(SlotHolder076.FormatValue(StringTable.ReadInternedString(160444)));
                uMeter.MeterProgress();
                System.Windows.Forms.Application.DoEvents();
                Application.UpdateScreen();

                // A null mesh shows an alert and returns before any old face is erased.
                mesh = TriangulateInsideBoundary(segments, hullPolygon);

                if (mesh == null)
                {
                    Application.ShowAlertDialog(SlotHolder076.FormatValue(StringTable.ReadInternedString(191891)));
                    uMeter.Stop();
                    return;
                }
                uMeter.Stop();

                // Erase the faces of the old TIN
                rebuild = db.TransactionManager.StartTransaction();
                // Tr is nested inside rebuild, so its commit hands the erasures to rebuild instead
                // of making them final.
                Transaction Tr = db.TransactionManager.StartTransaction();
                try
                {
                    foreach (TriFace g in triFaces)
                    {
                        Teigha.DatabaseServices.Face obnes = (Teigha.DatabaseServices.Face)Tr.GetObject(g.id, OpenMode.ForWrite);

                        obnes.Erase();
                        // Disposing after Erase closes the face that was opened for write in Tr.
                        obnes.Dispose();
                    }
                    Tr.Commit();
                }
                finally
                {
                    if (Tr != null) Tr.Dispose();
                }

                List<TriFace> triFaces_new = new List<TriFace>();

                foreach (TriangleNet.Topology.Triangle current3 in mesh.Triangles)
                {
                    TriangleNet.Geometry.Vertex vertex1 = current3.GetVertex(0);
                    TriangleNet.Geometry.Vertex vertex2 = current3.GetVertex(1);
                    TriangleNet.Geometry.Vertex vertex3 = current3.GetVertex(2);
                    Point3d point3d1 = new Point3d(vertex1.X, vertex1.Y, vertex1.Z);
                    Point3d point3d2 = new Point3d(vertex2.X, vertex2.Y, vertex2.Z);
                    Point3d point3d3 = new Point3d(vertex3.X, vertex3.Y, vertex3.Z);

                    // A triangle is dropped if any of its vertex Z values equals its stored
                    // constant.
                    if (point3d1.Z != ResourceConstants.ReadDouble(227896) && point3d2.Z != ResourceConstants.ReadDouble(227904) && point3d3.Z != ResourceConstants.ReadDouble(227912))
                    {
                        TriFace triFace1 = new TriFace(point3d1, point3d2, point3d3);
                        Point3d point3d4 = TriFace.centroid(triFace1);
                        // The test uses the centroid against the clipped polyline p, so a triangle
                        // straddling the boundary is kept or dropped as a whole.
                        if (IsInsideBoundary(point3d4, p))
                        {
                            triFaces_new.Add(triFace1);
                        }
                    }
                }

                ObjectIdCollection newFaceIds = new ObjectIdCollection();
                // The min and max elevation of the kept triangles go into the xdata, and in the
                // non-unified case they are also passed to CreateTinFaces.
                x = GetMinElevation(triFaces_new);
                y = GetMaxElevation(triFaces_new);

                // The new xdata holds the application name, the TIN name, the min and max
                // elevation, the unification code and a stored string, with the last two group
                // codes read from constants.
                ResultBuffer resultBuffer = new ResultBuffer();
                resultBuffer.Add(new TypedValue(1001, CYLAVIO.Settings.XdataApps.xDataTinApp));
                resultBuffer.Add(new TypedValue(1000, tin_name));
                resultBuffer.Add(new TypedValue(1040, x));
                resultBuffer.Add(new TypedValue(1040, y));
                resultBuffer.Add(new TypedValue(ResourceConstants.ReadInt32(227944), unifCode));
                resultBuffer.Add(new TypedValue(ResourceConstants.ReadInt32(227948), StringTable.ReadInternedString(191809)));

                if (unified)
                {
                    // Both branches ensure the same layer, with flag and short values taken from
                    // different constants.
                    EnsureLayer(db, CYLAVIO.Settings.Layers.LYR_GEOTIFF_LEGEND, ResourceConstants.ReadInt32(227952) != 0, (short)ResourceConstants.ReadInt32(227956));
                    newFaceIds = CreateUnifiedTinFaces(triFaces_new, layerName, resultBuffer, unified, unifCode);
                }
                else
                {
                    EnsureLayer(db, CYLAVIO.Settings.Layers.LYR_GEOTIFF_LEGEND, ResourceConstants.ReadInt32(227960) != 0, (short)ResourceConstants.ReadInt32(227964));
                    newFaceIds = CreateTinFaces(triFaces_new, layerName, x, y, resultBuffer);
                }

                // The saved ids and the erasures become final together at rebuild.Commit.
                SaveTinFaces(tin_name, newFaceIds, resultBuffer);
                rebuild.Commit();

                Application.SetSystemVariable(StringTable.ReadInternedString(159831), ResourceConstants.ReadInt32(227968));
            }
            catch (System.Exception)
            {
                // Any exception shows an alert and returns without FinishCommand, and the finally
                // block disposes the uncommitted rebuild.
                Application.ShowAlertDialog(SlotHolder076.FormatValue(StringTable.ReadInternedString(191910)));
                return;
            }
            finally
            {
                if (rebuild != null) rebuild.Dispose();
            }

            // Reached only on the path where rebuild committed, because every earlier failure
            // returns.
            FinishCommand();
        }
    }
}
