using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using CYLAVIO.Models.Topography;
using CYLAVIO.Settings;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using TriangleNet;
using TriangleNet.Geometry;
using static LanlaZa.ApplicationServices.Application;
using OpenMode = Teigha.DatabaseServices.OpenMode;

namespace CYLAVIO.Helpers
{
    public static partial class TinMetadataHelper
    {
        /// <summary>
        /// Merges two TINs into a new one, adding DWG faces and metadata
        /// </summary>
        public static void MergeTinSurfaces(TinDataset tds1, TinDataset tds2)
        {
            // Show progress window
            Document doc = DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            Editor ed = doc.Editor;
            ProgressWindowService pwSrv = new ProgressWindowService();
            try // ✅ WRAP everything after pwSrv initialized
            {
                pwSrv.Show("Merging TINs");

                // 1️⃣ Extract WGS84 coordinates from both TINs
                var faces1 = ExtractTinFaces(tds1.Faces);
                var faces2 = ExtractTinFaces(tds2.Faces);

                // Collect all vertices (WGS84)
                var wgsVertices = GetUniqueVertices(faces1);
                // Points shared by both surfaces are not deduplicated across the two lists, so a
                // shared point is fed to the triangulation twice.
                wgsVertices.AddRange(GetUniqueVertices(faces2));

                pwSrv.UpdateProgress(10); // ✅ 10%

                // Convert Point3d list to Vertex list
                var vertices = wgsVertices.Select(p =>
                    new Vertex(p.X * 100000000, p.Y * 100000000, p.Z * 100)
                ).ToList(); // <-- convert IEnumerable to List

                // The vertices above scale X and Y by 100000000 and Z by 100 so degree-sized
                // coordinates become large numbers for Triangle.NET. For example, a longitude of
                // 12.345678 becomes 1234567800. Line 83 divides by the same factors, so the two
                // scalings must stay equal.
                var segments = new List<Segment>();

                // Each point becomes three segments that form a small right triangle with legs of
                // 2 scaled units. That is 0.00000002 in the input units. The two extra corners
                // share the point's Z, are triangulated too, and so appear in the merged surface.
                foreach (var v in vertices)
                {
                    var neu = new Vertex(v.X + 2.0, v.Y) { Z = v.Z };
                    var dcu = new Vertex(v.X, v.Y - 2.0) { Z = v.Z };

                    segments.Add(new Segment(v, neu));
                    segments.Add(new Segment(neu, dcu));
                    segments.Add(new Segment(dcu, v));
                }



                pwSrv.UpdateProgress(15); // ✅ 15%

                // 3️⃣ Run Triangle.NET to generate new triangulation
                var mesh = segments.Triangulate();
                // A null mesh stops the merge before anything is written to the drawing. The
                // finally block still disposes the progress window.
                if (mesh == null)
                {
                    ed.WriteMessage($"\nDid not remesh any TINs. Something is wrong with the triangle.NET algorithm");
                    return;
                }


                pwSrv.UpdateProgress(20); // ✅ 20%

                // 4️⃣ Convert triangles back to WGS84 coordinates
                var newTriangles = mesh.Triangles.Select(t =>
                {
                                    var tr = new CYLAVIO.Models.Topography.TriFace(
                                    new Point3d(t.GetVertex(0).X / 100000000, t.GetVertex(0).Y / 100000000, t.GetVertex(0).Z / 100),
                                    new Point3d(t.GetVertex(1).X / 100000000, t.GetVertex(1).Y / 100000000, t.GetVertex(1).Z / 100),
                                    new Point3d(t.GetVertex(2).X / 100000000, t.GetVertex(2).Y / 100000000, t.GetVertex(2).Z / 100),
                                    true, true, true, true
                                );
                    return tr;
                }).Where(f => f.IsValid).ToList();

                // An empty list after filtering also aborts before the surface is registered, so
                // no empty surface is ever created.
                if (newTriangles.Count() == 0)
                {
                    ed.WriteMessage($"\nDid not remesh any TINs. Something is wrong with the -Points to Tris- algorithm");
                    return;
                }

                double x = newTriangles.ExtentX();
                double y = newTriangles.ExtentY();


                var name = $"{tds1.AName}{", "}{tds2.AName}{" (merged)"}";
                // The surface is registered under the merged name before any faces exist. The
                // faces and metadata below all refer to it by that same name.
                TinDwgHandler.AddSurface(db, name, isAdditive: true, isCut: true);

                // One identifier is generated per merge and written to every face and to the
                // metadata, which ties them together.
                var surfaceUid = Guid.NewGuid().ToString();

                // Add the new TIN to the DWG
                using (var tr = db.TransactionManager.StartTransaction())
                {
                    var btr = (BlockTableRecord)tr.GetObject(db.CurrentSpaceId, OpenMode.ForWrite);
                    var addedFaces = new ObjectIdCollection();
                    foreach (var tri in newTriangles)
                    {

                        var face = new Face(tri.Vertex1, tri.Vertex2, tri.Vertex3,
                            true, true, true, true);

                        face.SetTopographyId(name);



                        TypedValue[] rb = new TypedValue[3];
                        // The application name must be the first XData entry. The name and
                        // identifier follow it in that order.
                        rb[0] = new TypedValue((int)DxfCode.ExtendedDataRegAppName, XdataApps.xDataTinApp);

                        rb[1] = new TypedValue((int)DxfCode.ExtendedDataAsciiString, name);  // aname
                        rb[2] = new TypedValue((int)DxfCode.ExtendedDataAsciiString, surfaceUid);       // id
                        face.XData = new ResultBuffer(rb);


                        var faceId = btr.AppendEntity(face);
                        tr.AddNewlyCreatedDBObject(face, true);
                        addedFaces.Add(faceId);
                    }
                    TinDwgHandler.AddTin(name, addedFaces);

                    List<Point3d> wgsPoints = GetUniqueVertices(newTriangles);

                    var md = new TinMetadata();
                    md.SetTinSurfaceUid(surfaceUid);
                    md.SetOrigo(name);
                    md.SetIso(name);
                    md.SetNoEntities(addedFaces.Count);
                    md.SetAABB(TinDwgHandler.AABBfromPointCollection(wgsPoints));
                    md.SetCentroid(TinDwgHandler.CenterPointFromPointCollection(wgsPoints));
                    md.SetNoPoints(TinDwgHandler.NoPointsFromPointCollection(wgsPoints));
                    md.SetNoFaces(TinDwgHandler.NoUpFacesFromFaceCollection(newTriangles));
                    // These counters are set to zero outright rather than computed from the new
                    // triangles.
                    md.SetNoFlippedFaces(0);
                    md.SetNoDownFaces(0);
                    md.SetNoIsolatedPoints(0);
                    md.FillMetadata();

                    // Faces appended above only persist if this commit is reached. An exception
                    // discards them, although AddSurface has already run.
                    tr.Commit();
                }

                pwSrv.UpdateProgress(100);
                // The window is closed before the message box, so it is not left open behind a
                // modal dialog.
                pwSrv.Close();

                // Refresh layer panel
                if (EntryPoint.tmVM != null)
                {
                    // The panel reloads only when its view model exists, so merging also works
                    // without the panel.
                    EntryPoint.tmVM.LoadTins(doc);
                }

                MessageBox.Show($"{"Merged TIN "}{name}{" added to drawing."}");
            }
            finally
            {
                // Close progress window at the end
                if (pwSrv != null) pwSrv.Dispose();
            }
        }
    }
}
