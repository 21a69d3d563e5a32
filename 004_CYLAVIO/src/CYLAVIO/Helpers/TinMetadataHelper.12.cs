using DotNetARX;
using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using Newtonsoft.Json;
using CYLAVIO.LandCloudModels;
using CYLAVIO.LandXMLModels;
using CYLAVIO.Models;
using CYLAVIO.Models.Cadaster;
using CYLAVIO.Models.Coordinate;
using CYLAVIO.Models.CRS;
using CYLAVIO.Models.Dataset;
using CYLAVIO.Models.GovtUser;
using CYLAVIO.Models.LandXML;
using CYLAVIO.Models.Mapping;
using CYLAVIO.Models.Topography;
using CYLAVIO.Settings;
using CYLAVIO.Settings.Context;
using System;
using System.Collections.Generic;
using System.Linq;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using CSharpModels = CYLAVIO.Models;
using Line = CYLAVIO.Models.LandXML.Line;

namespace CYLAVIO.Helpers
{
    public static partial class TinMetadataHelper
    {
        //get sp line based on coordinates selected from face instead of adjLine
        public static SP_Line SelectEdgeFromFaceUsingPickedPoint(string guid)
        {
            var doc = Application.DocumentManager.MdiActiveDocument;
            var ed = Application.DocumentManager.MdiActiveDocument.Editor;
            // Keep the current CURSORSIZE so it can be restored once an edge has been found.
            var originalCursor = Application.GetSystemVariable("CURSORSIZE");
            Application.SetSystemVariable("CURSORSIZE", 5);

            PromptEntityOptions peo = new PromptEntityOptions("Select a face");
            peo.SetRejectMessage("Not a face");
            peo.AddAllowedClass(typeof(Teigha.DatabaseServices.Face), true);

            var per = ed.GetEntity(peo);
            // Only Cancel returns early. Any other non-OK status goes on to read xdata from the
            // ObjectId this result holds.
            if (per.Status == PromptStatus.Cancel)                    // user pressed Esc
            {
                ed.WriteMessage("Operation cancelled!\n");
                return null;
            }

            var xData = per.ObjectId.getXdata(XdataApps.xDataTinApp);
            if (xData == null || xData.AsArray().Length < 7)
            {
                doc.Editor.WriteMessage("Tin Face not recognised.");
                return null;
            }

            // The value at index 6 of the TIN xdata is compared with the dataset id given by the
            // caller. The length check above guarantees that index exists.
            var tinGuid = xData.AsArray()[6].Value as string;
            if (tinGuid != guid)
            {
                doc.Editor.WriteMessage("Face selected does not belong to current Tin dataset.");
                return null;
            }
            using (doc.LockDocument())
            {
                using (Transaction tr = doc.Database.TransactionManager.StartTransaction())
                {
                    var face = tr.GetObject(per.ObjectId, OpenMode.ForRead) as Teigha.DatabaseServices.Face;
                    if (face == null)
                    {
                        ed.WriteMessage("Not a face.");
                        return null;
                    }

                    Point3d[] points = new Point3d[4];
                    for (short i = 0; i < 4; i++)
                    {
                        points[i] = face.GetVertexAt((short)i);
                    }
                    

                    CSharpModels.Cadaster.SP_Line[] segments = new CSharpModels.Cadaster.SP_Line[3];

                    for (int i = 0; i < 3; i++)
                    {
                        Point3d p1 = points[i];
                        // Only the first three vertices are used, and (i + 1) % 3 closes the
                        // triangle back to vertex 0, so the edges are 0-1, 1-2 and 2-0. The fourth
                        // vertex a face stores is never joined.
                        Point3d p2 = points[(i + 1) % 3];
                        segments[i] = new CSharpModels.Cadaster.SP_Line(p1, p2);
                    }

                    var pickedPoint = per.PickedPoint;
                    CSharpModels.Cadaster.SP_Line closestSegment = null;
                    double minDistance = double.MaxValue;

                    foreach (var segment in segments)
                    {
                        if (segment == null) continue;

                        // Z is dropped, so the nearest edge is chosen by plan distance only. The
                        // picked point keeps its own Z, so that Z also adds to every distance
                        // measured below.
                        var start = new Teigha.Geometry.Point3d(
                            segment.X1, segment.Y1, 0);

                        var end = new Teigha.Geometry.Point3d(
                            segment.X2, segment.Y2, 0);

                        var line = new Teigha.DatabaseServices.Line(start, end);
                        try
                        {
                            // A zero-length edge, from two vertices equal in X and Y, is skipped
                            // and can never be returned.
                            if (line.Length > 0)
                            {
                                // With extend set to true, the closest point is on the infinite
                                // line through the edge, not clamped to the edge. A pick beyond an
                                // edge's end can therefore match an edge that is farther away
                                // along its real extent.
                                var closestOnSegment = line.GetClosestPointTo(pickedPoint, true);
                                var distance = closestOnSegment.DistanceTo(pickedPoint);

                                // Strict less-than keeps the first edge found on a tie.
                                if (distance < minDistance)
                                {
                                    minDistance = distance;
                                    closestSegment = segment;
                                }
                            }
                        }
                        finally { line?.Dispose(); }
                    }
                    tr.Commit();
                    // The cursor size is restored only on this path. Every earlier return leaves
                    // CURSORSIZE at 5.
                    Application.SetSystemVariable("CURSORSIZE", originalCursor);

                    return closestSegment;
                }
            }
        }

        /// <summary>
        /// Writes the TIN's triangles to a LandXML file. It stops early with a message if the
        /// dataset, license, georeferenced CRS, save path or faces are missing.
        /// </summary>
        public static void ExportToLandXML(CSharpModels.Topography.TinDataset tds)
        {
            var doc = Application.DocumentManager.MdiActiveDocument;
            var db = doc.Database;
            var ed = doc.Editor;
            if (tds == null)
            {
                doc.Editor.WriteMessage($"Invalid Tin DS");
                return;
            }

            if (EntryPoint.LicenseKey == null)
            {
                ed.WriteMessage("Please connect to cloud database to continue.");
                return;
            }

            if (db.CoordSystIsLocal())
            {
                doc.Editor.WriteMessage("Cannot export because drawing is in assumed state. Consider using the reanchoring tool.");
                return;
            }

            var xData = doc.GetActiveDocumentXData(XdataApps.activeDocApp, XdataApps.activeDocCrsCode);

            if (xData == null)
            {
                doc.Editor.WriteMessage("Drawing not unassumed. Aborted.");
                return;
            }

            var (mapProjection, lannodex) = doc.GetMapProjectionUnit();


            var userCrsUnit = XdataApps.GetUserCrsUnit(lannodex);

            var ldxmlFilePath = doc.GetPathToSave("Exchange Files (*.xml)|*.xml", "xml");
            if (string.IsNullOrEmpty(ldxmlFilePath)) return;

            var tinIds = tds.GetTinFacesObjectIds();
            if (tinIds == null || tinIds.Count == 0)
            {
                doc.Editor.WriteMessage("Tin not in database or Tin ids can't be accessed.");
                return;
            }

            var triangleFaces = tinIds.ToTriFaceGeometryExtended();
            var triangleFacesCount = triangleFaces.Count;
            if (triangleFacesCount == 0)
            {
                doc.Editor.WriteMessage("There are no faces in the Tin Dataset");
                return;
            }


            ProgressWindowService progress = new ProgressWindowService();
            progress.Text = "Triangles Progress... ";
            try
            {
                List<CSharpModels.LandXML.Triangle> triangles = new List<CSharpModels.LandXML.Triangle>();
                int iter = 0;
                foreach (var facesIterator in triangleFaces)
                {

                    var triangleP1 = facesIterator.P1;
                    var point1 = new LandXmlPoint(triangleP1.X, triangleP1.Y, triangleP1.Z);


                    var triangleP2 = facesIterator.P2;
                    var point2 = new LandXmlPoint(triangleP2.X, triangleP2.Y, triangleP2.Z);


                    var triangleP3 = facesIterator.P3;
                    var point3 = new LandXmlPoint(triangleP3.X, triangleP3.Y, triangleP3.Z);

                    var triangle = new CSharpModels.LandXML.Triangle(point1, point2, point3);
                    triangle.LStyle = facesIterator.LStyle;
                    triangle.LClass = facesIterator.LClass;

                    var staticTriangle = triangle;
                    triangles.Add(staticTriangle);
                    iter++;
                    // Progress is pushed only every 100 triangles to limit UI updates. For
                    // example, at 300 of 1200 it shows 25%.
                    if (iter % 100 == 0) progress.SetPercentageViaValues((int)(iter * 100.0 / triangleFacesCount));
                    // Cancel is checked after every triangle. Returning from inside the try still
                    // disposes the progress window and writes no file.
                    if (progress.Stopped) { doc.Editor.WriteMessage("User cancelled save operation."); return; }
                }


                // Statistics are built from the same face list that produced the triangles, so
                // counts and extents match what is written.
                var stat = db.GetTinStatistics(triangleFaces, tds.GetAllTinPoints());

                var landXmlWriter = new CSharpModels.LandXML.LandXMLWriter(ldxmlFilePath, triangles, stat);

                // The indexes come from XdataApps constants and must match the layout used when
                // the active document's CRS xdata was written.
                landXmlWriter.SpatialRef.CrsName = "ESRI:" + xData.AsArray()[(int)(XdataApps.crsCodeValue)].Value;
                landXmlWriter.SpatialRef.HorzUnit = userCrsUnit;
                landXmlWriter.SpatialRef.CrsDName = xData.AsArray()[(int)(XdataApps.crsDescValue)].Value as string;
                landXmlWriter.SpatialRef.LinearLat = mapProjection;
                landXmlWriter.SpatialRef.MapUnits = lannodex;
                landXmlWriter.Info.Desc = "IxbeNex Cadastre Tool Version: " + CYLAVIO.EntryPoint.AppVersion;

                landXmlWriter.Write();
                progress.SetPercentageViaValues(100);
            }
            finally
            {
                progress?.Dispose();
            }


            doc.Editor.WriteMessage($"Saved to xml.");
        }

        internal static long MakeEdgeKey(TriangleNet.Geometry.Vertex first, TriangleNet.Geometry.Vertex second)
        {
            // Orders the pair so (a,b) and (b,a) give the same key: the smaller ID goes in the
            // high 32 bits and the larger in the low 32. For IDs 7 and 3 the key is (3 << 32) | 7
            // = 12884901895. The uint cast keeps a negative low ID from sign-extending over the
            // high half.
            return first.ID < second.ID
                ? ((long)first.ID << 32) | (uint)second.ID
                : ((long)second.ID << 32) | (uint)first.ID;
        }
    }
}
