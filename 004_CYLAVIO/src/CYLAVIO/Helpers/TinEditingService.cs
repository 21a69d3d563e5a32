/*
 * Interactive editing commands for a triangulated surface stored as drawing faces plus metadata:
 * adding or removing a point, inserting a breakline, swapping an edge, clipping to a boundary and
 * thinning on a grid. Each command prompts in the editor, reads the current faces through
 * SpTinHelpers, turns them into a TriangleNet polygon or mesh, and triangulates it again. The
 * point, breakline and edge commands then replace the faces in place and rewrite the stored
 * metadata. The clip and pack commands register a new surface with its own metadata instead. In
 * the in-place edits the new mesh is built before EraseFaces is called, so any early return leaves
 * the existing faces untouched, and every early return also skips the final Regen.
 */
using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using CYLAVIO.Models.Cadaster;
using CYLAVIO.Models.Topography;
using CYLAVIO.Settings;
using Singletons;
using System;
using System.Collections.Generic;
using System.Linq;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using TriangleNet.Geometry;
using TriangleNet.Meshing;

namespace CYLAVIO.Helpers
{
    /// <summary>
    /// The methods share no fields and each reads the active document on its own, so they can be
    /// called in any order.
    /// </summary>
    public static class TinEditingService
    {
        /// <summary>
        /// Proposes an elevation interpolated from the face under the picked position, then
        /// rebuilds the surface with that point as a new vertex; it returns without changes if the
        /// pick is cancelled, there are no faces, the point lies outside every face, or
        /// triangulation gives null.
        /// </summary>
        public static void AddPointToTin(TinDataset tds)
        {
            var doc = Application.DocumentManager.MdiActiveDocument;
            var db = doc.Database;
            var ed = doc.Editor;

            // Prompt for point
            var ppo = new PromptPointOptions("\n" + TextHelper.Format("Εισάγετε ύψωμα σημείου: "));
            var ppr = ed.GetPoint(ppo);
            if (ppr.Status != PromptStatus.OK) return;

            Point3d newXY = ppr.Value;
            // newZ keeps 0.0 only when the block below exits early, and the method returns in that
            // case; otherwise it holds the interpolated elevation offered as the prompt default.
            double newZ = 0.0;
            ObjectIdCollection faceIds;
            List<TriFace> faces;

            // Interpolate elevation from existing TIN
            using (var progressWindow = new ProgressWindowService())
            {
                progressWindow.Show(TextHelper.Format("Εντοπισμός ύψους σημείου..."));
                progressWindow.UpdateProgress(0);

                // Face ids are gathered from what tds.GetTinEntityVertices returns, and an empty
                // collection means there is no surface to edit.
                faceIds = SpTinHelpers.GetTinFaces(tds.GetTinEntityVertices());
                // Returning inside the using block still disposes the progress window.
                if (faceIds.Count == 0) return;

                faces = SpTinHelpers.GetFacesList(faceIds, 0.0);

                // Only X and Y of the pick are used; a point outside every face gives null and
                // ends the command, so points can only be added inside the current surface.
                var existingFace = faces.GetFaceBySpatialTest(new Point2d(newXY.X, newXY.Y));
                if (existingFace == null) return;

                newZ = SpTinHelpers.Interpolate(existingFace, new Point2d(newXY.X, newXY.Y));
                progressWindow.UpdateProgress(50);
            }

            // Ask for the elevation, proposing the interpolated one
            double elevation = AutocadHelper.PromptDouble(TextHelper.Format("Υψόμετρο σημείου: "), newZ, -9999.0);
            // A result equal to the -9999.0 passed as the third argument ends the command before
            // anything is rebuilt.
            if (elevation == -9999.0) return;

            using (var progressWindow = new ProgressWindowService())
            {
                progressWindow.Show(TextHelper.Format("Ενημέρωση επιφάνειας..."));
                progressWindow.UpdateProgress(0);

                // Build triangle mesh and constraint geometry
                var (mesh, myPoly) = SpTinHelpers.CreateFromFaces(faces);

                // Add point to TriangleNet data structures
                var myVertex = new TriangleNet.Geometry.Vertex(newXY.X, newXY.Y);
                // Z is set separately because this Vertex constructor takes only X and Y; it is
                // the elevation the user confirmed, which may differ from the interpolated one.
                myVertex.Z = elevation;
                myPoly.Add(myVertex); // Add the vertex to the polygon

                progressWindow.UpdateProgress(20);

                TriangleNet.Meshing.ConstraintOptions constraintOptions = new TriangleNet.Meshing.ConstraintOptions();
                constraintOptions.ConformingDelaunay = false;
                constraintOptions.SegmentSplitting = 0; // No extra segment splitting
                constraintOptions.Convex = false;
                // Triangulating the whole polygon again rebuilds every triangle, not only those
                // around the new point.
                mesh = myPoly.Triangulate(constraintOptions);

                // Check if triangulation was successful
                if (mesh == null) return;

                progressWindow.UpdateProgress(40);

                // Delete existing TIN faces
                var faces0 = SpTinHelpers.EraseFaces(faceIds);

                // Metadata is read after the faces are erased and is passed with the new mesh to
                // UpdateTinQueryValues; the fields set below then overwrite its vertex copy,
                // maximum Z and counts before SaveMeta writes it back.
                var metadata = SpTinHelpers.GetMetaData(tds.GetTinEntityVertices());

                // Update TIN data
                var (minZ, maxZ) = SpTinHelpers.UpdateTinQueryValues(mesh, metadata);

                progressWindow.UpdateProgress(60);

                // Save changes to XData
                var newFaces = SpTinHelpers.GetFacesList(mesh);
                // These four fields are refreshed from the new faces so the stored metadata
                // matches the rebuilt surface; SaveMeta must come after them.
                metadata.Vertices = TinDataset.CloneFaces(newFaces);
                metadata.MaxZ = SpTinHelpers.GetMaxZ(newFaces);
                metadata.FacesCount = newFaces.Count;
                metadata.PointsCount = SpTinHelpers.GetPoints(newFaces).Count;

                SpTinHelpers.SaveMeta(tds.GetTinEntityVertices(), metadata);

                progressWindow.UpdateProgress(100);
            }

            // Refresh the view
            doc.Editor.Regen();
            Application.MainWindow.Focus();
        }

        /// <summary>
        /// Removes a point from TIN and re-triangulates
        /// </summary>
        public static void RemovePointFromTin(TinDataset tds)
        {
            // Matches the picked point against the mesh built from the current faces and
            // triangulates without it; removal happens before EraseFaces, so a null result leaves
            // the drawing as it was.
            var doc = Application.DocumentManager.MdiActiveDocument;
            var db = doc.Database;
            var ed = doc.Editor;

            // Prompt for point to remove
            var ppo = new PromptPointOptions("\n" + TextHelper.Format("Εισάγετε σημείο προς αφαίρεση: "));
            var ppr = ed.GetPoint(ppo);
            if (ppr.Status != PromptStatus.OK) return;

            Point3d pickedPoint = ppr.Value;

            using (var progressWindow = new ProgressWindowService())
            {
                progressWindow.Show(TextHelper.Format("Επεξεργασία TIN..."));
                progressWindow.UpdateProgress(0);

                // Get existing faces
                var faceIds = SpTinHelpers.GetTinFaces(tds.GetTinEntityVertices());
                if (faceIds.Count == 0) return;

                var faces = SpTinHelpers.GetFacesList(faceIds, 0.0);

                var (mesh, myPoly) = SpTinHelpers.CreateFromFaces(faces);

                progressWindow.UpdateProgress(20);

                // Find and remove vertex
                var removeVertex = new TriangleNet.Geometry.Vertex(pickedPoint.X, pickedPoint.Y);
                removeVertex.Z = pickedPoint.Z;
                // RemoveVertex receives a vertex carrying the picked X, Y and Z, and its result
                // replaces the mesh built from the faces.
                mesh = mesh.RemoveVertex(removeVertex);

                if (mesh == null)
                {
                    // No vertex found, return
                    return;
                }

                progressWindow.UpdateProgress(40);

                // Delete existing TIN faces
                var tinFaces = SpTinHelpers.EraseFaces(faceIds);
                var metadata = SpTinHelpers.GetMetaData(tds.GetTinEntityVertices());

                // Update TIN data
                SpTinHelpers.UpdateTinQueryValues(mesh, metadata);

                progressWindow.UpdateProgress(60);

                // Save changes to XData
                var newFaces = SpTinHelpers.GetFacesList(mesh);

                // Same refresh of vertex copy, maximum Z and counts as in AddPointToTin.
                metadata.Vertices = TinDataset.CloneFaces(newFaces);
                metadata.MaxZ = SpTinHelpers.GetMaxZ(newFaces);
                metadata.FacesCount = newFaces.Count;
                metadata.PointsCount = SpTinHelpers.GetPoints(newFaces).Count;

                SpTinHelpers.SaveMeta(tds.GetTinEntityVertices(), metadata);

                progressWindow.UpdateProgress(100);
            }

            // Mark the TIN as modified
            tds.SaveChanges();

            // Regeneration follows tds.SaveChanges, which among these commands only
            // RemovePointFromTin calls.
            doc.Editor.Regen();
            Application.MainWindow.Focus();
        }

        /// <summary>
        /// Adds a breakline to TIN and re-triangulates
        /// </summary>
        public static void AddBreaklineToTin(TinDataset tds)
        {
            // Converts the picked entity to an SP_Polyline, leaves out the faces it crosses, and
            // inserts the breakline together with the border of the remaining faces as constraint
            // segments into the mesh.
            var doc = Application.DocumentManager.MdiActiveDocument;
            var ed = doc.Editor;

            // Prompt for breakline
            var peo = new PromptEntityOptions("\n" + TextHelper.Format("Εισάγετε γραμμή θραύσης: "));
            peo.SetRejectMessage("Μόνο πολυγραμμές επιτρέπονται.");
            peo.AddAllowedClass(typeof(Polyline), true);
            peo.AddAllowedClass(typeof(Line), true);
            peo.AddAllowedClass(typeof(Polyline3d), true);
            var per = ed.GetEntity(peo);
            if (per.Status != PromptStatus.OK) return;

            var objId = per.ObjectId;
            var entity = AutocadHelper.OpenEntity(objId);

            // A null entity ends the command before any TIN work starts.
            if (entity == null) return;

            SP_Polyline breaklinePoly = null;

            // Each accepted type reaches GetBreaklineFromPolyline by its own path: a Line is
            // converted directly, a Polyline3d through its point list, and a Polyline is used as
            // it is.
            if (entity is Line l)
                breaklinePoly = TinDataset.GetBreaklineFromPolyline(AutocadHelper.LineToPolyline(l));
            else if (entity is Polyline3d)
                breaklinePoly = TinDataset.GetBreaklineFromPolyline(
                    AutocadHelper.ToPolyline(AutocadHelper.GetPolyline3dPoints(objId)));
            else if (entity is Polyline pl)
                breaklinePoly = TinDataset.GetBreaklineFromPolyline(pl);

            // A null breakline, including an entity of none of the three types, stops the command.
            if (breaklinePoly == null) return;

            using (var progressWindow = new ProgressWindowService())
            {
                progressWindow.Show(TextHelper.Format("Επεξεργασία TIN..."));
                progressWindow.UpdateProgress(0);

                // Get existing faces
                var faceIds = SpTinHelpers.GetTinFaces(tds.GetTinEntityVertices());
                if (faceIds.Count == 0) return;

                var faces = SpTinHelpers.GetFacesList(faceIds, 0.0);

                var (mesh, polygon) = SpTinHelpers.CreateFromFaces(faces);

                // Faces crossed by the breakline are left out of the kept boundary
                var breaklinePolyline = breaklinePoly.getPolyline(true);
                // The crossed faces are looked up from the drawing and removed from faces with
                // TriFaceComparer, so faces match by that comparer rather than by reference.
                var crossedFaceIds = SpTinHelpers.GetCrossedFaces(breaklinePolyline, tds.GetTinEntityVertices());
                var crossedFaces = SpTinHelpers.GetFacesList(crossedFaceIds, 0.0);
                var keptFaces = faces.Except(crossedFaces, new TriFaceComparer()).ToList();

                progressWindow.UpdateProgress(40);

                // Add breakline to triangle data structure
                var (breaklineVertices, breaklineSegments) = SpTinHelpers.GetBreaklineGeometry(objId);
                // GetBreaklineGeometry reads the picked entity by its id, and the boundary from
                // GetBoundarySegments of the kept faces is appended, so InsertSegments receives
                // both in one list.
                breaklineSegments.AddRange(SpTinHelpers.GetBoundarySegments(keptFaces));

                // Re-triangulate
                mesh = SpTinHelpers.InsertSegments(mesh, breaklineSegments);
                // A null mesh from InsertSegments ends the command before the faces are erased.
                if (mesh == null) return;

                progressWindow.UpdateProgress(60);

                // Delete existing TIN faces
                SpTinHelpers.EraseFaces(faceIds);

                var metadata = SpTinHelpers.GetMetaData(tds.GetTinEntityVertices());

                // Update TIN data
                SpTinHelpers.UpdateTinQueryValues(mesh, metadata);

                progressWindow.UpdateProgress(80);

                // Save changes to XData
                var newFaces = SpTinHelpers.GetFacesList(mesh);

                metadata.Vertices = TinDataset.CloneFaces(newFaces);
                metadata.MaxZ = SpTinHelpers.GetMaxZ(newFaces);
                metadata.FacesCount = newFaces.Count;
                metadata.PointsCount = SpTinHelpers.GetPoints(newFaces).Count;

                SpTinHelpers.SaveMeta(tds.GetTinEntityVertices(), metadata);

                progressWindow.UpdateProgress(100);
            }

            doc.Editor.Regen();
            Application.MainWindow.Focus();
        }

        /// <summary>
        /// Swaps the edge between two triangles and re-triangulates
        /// </summary>
        public static void SwapEdgeInTin(TinDataset tds)
        {
            // Flips the picked edge inside the mesh rebuilt from the faces and writes the result
            // back over the old faces.
            var doc = Application.DocumentManager.MdiActiveDocument;
            var ed = doc.Editor;

            // Prompt for edge
            var segment = SpTinHelpers.PickTinEdge(tds.GetTinEntityVertices());
            // A null segment ends the command before any progress window opens.
            if (segment == null) return;

            using (var progressWindow = new ProgressWindowService())
            {
                progressWindow.Show(TextHelper.Format("Επεξεργασία TIN..."));
                progressWindow.UpdateProgress(0);

                // Get existing faces
                var faceIds = SpTinHelpers.GetTinFaces(tds.GetTinEntityVertices());
                if (faceIds.Count == 0) return;

                // The first face must carry XData for xDataTinApp; without it the command stops
                // before the mesh is built.
                var xData = AutocadHelper.GetXDataForApplication(faceIds[0], XdataApps.xDataTinApp);
                if (xData == null) return;

                var faces = SpTinHelpers.GetFacesList(faceIds, 0.0);

                var (mesh, polygon) = SpTinHelpers.CreateFromFaces(faces);

                progressWindow.UpdateProgress(40);

                TinMetadataHelper.TinMetadata metadata;

                // The segment end points are copied into TriangleNet vertices with their Z and
                // passed, with the polygon, to SwapEdge.
                var startVertex = new TriangleNet.Geometry.Vertex(segment.P0.X, segment.P0.Y);
                startVertex.Z = segment.P0.Z;
                var endVertex = new TriangleNet.Geometry.Vertex(segment.P1.X, segment.P1.Y);
                endVertex.Z = segment.P1.Z;

                mesh = SpTinHelpers.SwapEdge(mesh, polygon, startVertex, endVertex);
                // A null mesh ends the command before EraseFaces, so the faces remain.
                if (mesh == null) return;

                progressWindow.UpdateProgress(60);

                // Delete existing TIN faces
                var tinFaces = SpTinHelpers.EraseFaces(faceIds);

                metadata = SpTinHelpers.GetMetaData(tds.GetTinEntityVertices());

                SpTinHelpers.UpdateTinQueryValues(mesh, metadata);

                progressWindow.UpdateProgress(80);

                // Save changes to XData
                var newFaces = SpTinHelpers.GetFacesList(mesh);

                // Only the vertex copy and MaxZ are refreshed; FacesCount and PointsCount keep the
                // values read by GetMetaData, as a swap of the diagonal between two triangles
                // leaves two triangles over the same four corners.
                metadata.Vertices = TinDataset.CloneFaces(newFaces);
                metadata.MaxZ = SpTinHelpers.GetMaxZ(newFaces);

                SpTinHelpers.SaveMeta(tds.GetTinEntityVertices(), metadata);

                progressWindow.UpdateProgress(100);
            }

            // Refresh the view
            ed.Regen();
            Application.MainWindow.Focus();
        }

        /// <summary>
        /// Clips selected TIN to a boundary polygon
        /// </summary>
        public static void ClipTin(TinDataset tds)
        {
            // A null dataset ends the command before any prompt.
            if (tds == null) return;

            var doc = Application.DocumentManager.MdiActiveDocument;
            var db = doc.Database;
            var ed = doc.Editor;

            ObjectId clipPolylineId = ObjectId.Null;

            // Prompt for boundary polygon
            var pro = new PromptEntityOptions("\n" + TextHelper.Format("Εισάγετε πολύγωνο περικοπής: "));
            pro.SetRejectMessage("\n" + TextHelper.Format("Μόνο πολύγωνα επιτρέπονται."));
            pro.AddAllowedClass(typeof(Polyline), true);
            // Select is the default keyword and AllowNone is set, so pressing Enter or choosing
            // the keyword gives a status other than OK or Cancel.
            pro.Keywords.Add("Select");
            pro.Keywords.Default = "Select";
            pro.AllowNone = true;
            var pro_result = ed.GetEntity(pro);

            if (pro_result.Status == PromptStatus.Cancel)
                return;

            // Only Cancel aborts; any other non-OK status leads to drawing a new boundary with
            // AddPolylineToModelSpace.
            if (pro_result.Status == PromptStatus.OK)
                clipPolylineId = pro_result.ObjectId;
            else
                // Draw the boundary polyline
                clipPolylineId = PolylineCommands2.AddPolylineToModelSpace();

            // A Null id from either path stops the command.
            if (clipPolylineId == ObjectId.Null) return;

            // The boundary vertices are read once; they seed the clip contour and are later passed
            // to UpdateTinQueryValues.
            var vertices = AutocadHelper.GetPoint3dCollection(AutocadHelper.OpenEntity(clipPolylineId) as Polyline);

            // Get existing faces
            var faceIds = SpTinHelpers.GetTinFaces(tds.GetTinEntityVertices());
            if (faceIds.Count == 0) return;

            var faces = SpTinHelpers.GetFacesList(faceIds, 0.0);

            var metadata = SpTinHelpers.GetMetaData(tds.GetTinEntityVertices());

            // polygon is only handed to RebuildPolygon; the segments and contour used for
            // triangulation are added to its result r.
            var polygon = new TriangleNet.Geometry.Polygon();
            var breakline = new List<TriangleNet.Geometry.Vertex>();

            // Extract boundary polygon
            foreach (Point3d p in vertices)
            {
                // Each boundary vertex is dropped onto the surface: points outside every face are
                // skipped, as are elevations above 10000 or below 0, so a vertex interpolated to
                // 125.4 is kept while one outside the TIN is left out.
                var dPoint = new Point2d(p.X, p.Y);
                var face = faces.GetFaceBySpatialTest(dPoint);

                if (face == null) continue;

                // Elevation of the boundary vertex on the surface
                var elevation = SpTinHelpers.Interpolate(face, dPoint);

                if (elevation > 10000.0 || elevation < 0.0) continue;

                var newVertex = new TriangleNet.Geometry.Vertex(dPoint.X, dPoint.Y);
                newVertex.Z = elevation;
                breakline.Add(newVertex);
            }

            // At least four surviving vertices are required; the first is then appended again to
            // close the ring, so four vertices make a five-point list, and with three or fewer the
            // command stops.
            if (breakline.Count > 3) breakline.Add(breakline.First());
            else
                return;

            // Add existing breaklines
            var target = new List<Segment>();

            // A face is skipped if any corner has Z above 10000 or exactly 0, so Z values 12, 0
            // and 15 exclude it; negative Z is not tested here.
            foreach (var face in faces)
            {
                var v0 = face.Vertex1;
                var v1 = face.Vertex2;
                var v2 = face.Vertex3;

                var p0 = new Point3d(v0.X, v0.Y, v0.Z);
                var p1 = new Point3d(v1.X, v1.Y, v1.Z);
                var p2 = new Point3d(v2.X, v2.Y, v2.Z);

                if (p0.Z > 10000
                    || p1.Z > 10000
                    || p2.Z > 10000
                    || p0.Z == 0
                    || p1.Z == 0
                    || p2.Z == 0
                    )
                    continue;

                // Repeating the third corner as the fourth gives a triangular Face whose edges
                // GetFaceSegments reads; the temporary Face is disposed when the using block ends.
                using (var ent = new Face(p0, p1, p2, p2, true, true, true, true))
                {
                    target.AddRange(SpTinHelpers.GetFaceSegments(ent));
                }
            }

            // Generate clip polygon
            TriangleNet.Geometry.Polygon r = null;

            using (var progressWindow = new ProgressWindowService())
            {
                r = TinCommands2.RebuildPolygon(polygon);
            }

            // A null polygon from RebuildPolygon reports the triangulation failure and stops.
            if (r == null)
            {
                ed.WriteMessage("\nΑποτυχία τριγωνοποίησης.");
                return;
            }

            if (target.Count > 0)
            {
                // All face edges are added here, shared ones once per face, whereas PackTin keeps
                // only border edges.
                foreach (var segment in target)
                    r.Add(segment, true);
            }

            // The closed ring becomes a contour with marker 0; after NormalizeContour it is added
            // as a non-hole only if more than three points remain, otherwise only the face edges
            // constrain the mesh.
            var cr = new Contour(breakline, 0, true);
            cr = TinCommands2.NormalizeContour(cr);
            if (cr.Points.Count > 3)
            {
                r.Add(cr, false);
            }

            // The constraint settings match those in AddPointToTin, and a QualityOptions with
            // SteinerPoints set to 0 is passed as well.
            var ptmescl = new ConstraintOptions();
            ptmescl.ConformingDelaunay = false;
            ptmescl.SegmentSplitting = 0;
            ptmescl.Convex = false;
            var ppr2 = new QualityOptions();
            ppr2.SteinerPoints = 0;

            TriangleNet.Meshing.IMesh newMesh = null;

            using (var progressWindow = new ProgressWindowService())
            {
                progressWindow.Show(TextHelper.Format("Ενημέρωση επιφάνειας..."));

                // Any exception from Triangulate is caught, reported and ends the command; nothing
                // has been registered yet, so no partial TIN is left.
                try
                {
                    newMesh = r.Triangulate(ptmescl, ppr2);
                    progressWindow.UpdateProgress(50);
                }
                catch
                {
                    ed.WriteMessage("\nΑποτυχία τριγωνοποίησης.");
                    return;
                }

                // Update TIN data
                string source = tds.GetSourceFile() + "_clip";
                // The result is a separate TIN whose source and layer are both the original source
                // file name plus _clip; counts come from the new mesh, both dates from the current
                // clock, and the other numeric fields start at 0.
                var metadata2 = new TinMetadataHelper.TinMetadata
                {
                    XDataApplication = XdataApps.xDataTinApp,
                    Source = source,
                    Layer = tds.GetSourceFile() + "_clip",
                    FacesCount = newMesh.Triangles.Count(),
                    PointsCount = newMesh.Vertices.Count(),
                    CreationDate = DateTime.Now,
                    ModificationDateElevations = DateTime.Now,
                    Duration = 0.0,
                    SourceType = 0,
                    ServiceKey = 0,
                    BreaklinesCount = 0
                };

                // Metadata is registered before UpdateTinQueryValues receives the mesh, this
                // metadata and the boundary vertices; the original faces are not erased in this
                // method.
                SpTinHelpers.RegisterMetaData(metadata2);

                var (minZ2, maxZ2) = SpTinHelpers.UpdateTinQueryValues(newMesh, metadata2, vertices);

                progressWindow.UpdateProgress(100);
            }

            // When the view model exists it reloads TIN data from the document, so it sees the
            // newly registered surface.
            if (EntryPoint.tmVM != null)
                EntryPoint.tmVM.LoadTinData(doc);

            // Refresh the view
            doc.Editor.Regen();
            Application.MainWindow.Focus();
        }

        /// <summary>
        /// Thins a TIN by resampling it on a grid and re-triangulates
        /// </summary>
        public static void PackTin(TinDataset tds)
        {
            // Samples the surface on a grid and registers the result as a new TIN with the _pack
            // suffix; the original faces are not erased here.
            var doc = Application.DocumentManager.MdiActiveDocument;
            var db = doc.Database;
            var ed = doc.Editor;

            // The license check runs first, and an invalid key stops the command with a message
            // before any prompt.
            if (!EntryPoint.LicenseKey.IsValid)
            {
                ed.WriteMessage("\n" + TextHelper.Format("Εάν η επιφάνεια προέρχεται από την υπηρεσία, " +
                                "δεν είναι επιτρεπτή η δειγματοληψία."));
                return;
            }

            if (tds == null) return;

            // The default grid size is 100; a result equal to the -1.0 passed as the third
            // argument ends the command.
            var dist = AutocadHelper.PromptDouble(TextHelper.Format("Μέγεθος πλέγματος: "), 100.0, -1.0);
            if (dist == -1.0) return;

            // The size goes through SpTinHelpers.Clamp with bounds 50.0 and 5000.0 before
            // sampling.
            dist = SpTinHelpers.Clamp(dist, 50.0, 5000.0);

            ObjectIdCollection faceIds = SpTinHelpers.GetTinFaces(tds.GetTinEntityVertices());
            if (faceIds.Count == 0) { return; }

            var faces = SpTinHelpers.GetFacesList(faceIds, 0.0);
            var points = SpTinHelpers.GetPoints(faces);

            // Keep one point per grid cell
            var filteredPoints = SpTinHelpers.SampleGrid(points, dist);

            // Fewer than three sampled points cannot form a triangle, so the command stops.
            if (filteredPoints.Count < 3)
                return;

            // Create a polygon from the sampled points and the TIN border
            var polygon = new TriangleNet.Geometry.Polygon();
            var gridVertices = new List<TriangleNet.Geometry.Vertex>();

            using (var progressWindow = new ProgressWindowService())
            {
                progressWindow.Show(TextHelper.Format("Ενημέρωση επιφάνειας..."));

                foreach (Point3d p in filteredPoints)
                {
                    // Each sampled point is re-interpolated from the face beneath it, and only
                    // elevations strictly between 0 and 10000 are kept, so 0.0 and 10000.0 are
                    // both dropped.
                    var dPoint = new Point2d(p.X, p.Y);
                    var face = faces.GetFaceBySpatialTest(dPoint);

                    if (face == null) continue;

                    var elevation = SpTinHelpers.Interpolate(face, dPoint);

                    if (elevation > 0.0 && elevation < 10000.0)
                    {
                        var vertex = new TriangleNet.Geometry.Vertex(dPoint.X, dPoint.Y);
                        vertex.Z = elevation;
                        gridVertices.Add(vertex);
                    }
                }

                // At least three vertices must survive the elevation filter.
                if (gridVertices.Count < 3)
                    return;

                // The first vertex is appended again to close the ring before it becomes a
                // contour.
                gridVertices.Add(gridVertices.First());

                progressWindow.UpdateProgress(20);

                // Add constraint segments from the TIN faces
                var constraintSegments = new List<Segment>();

                // Same face filter as in ClipTin: any corner above 10000 or exactly 0 skips the
                // face.
                foreach (var face in faces)
                {
                    var v0 = face.Vertex1;
                    var v1 = face.Vertex2;
                    var v2 = face.Vertex3;

                    var p0 = new Point3d(v0.X, v0.Y, v0.Z);
                    var p1 = new Point3d(v1.X, v1.Y, v1.Z);
                    var p2 = new Point3d(v2.X, v2.Y, v2.Z);

                    if (p0.Z > 10000
                        || p1.Z > 10000
                        || p2.Z > 10000
                        || p0.Z == 0
                        || p1.Z == 0
                        || p2.Z == 0
                        )
                        continue;

                    using (var ent = new Face(p0, p1, p2, p2, true, true, true, true))
                    {
                        constraintSegments.AddRange(SpTinHelpers.GetFaceSegments(ent));
                    }
                }

                // Only border edges are added: an edge shared by two faces appears twice and is
                // dropped, so the inner edges of the old TIN do not constrain the new mesh.
                if (constraintSegments.Count > 0)
                {
                    foreach (var segment in KeepBorderSegments(constraintSegments))
                        polygon.Add(segment, true);
                }

                progressWindow.UpdateProgress(40);

                var contour = new Contour(gridVertices, 0, true);
                if (contour.Points.Count > 3)
                    polygon.Add(contour, false);

                // Unlike ClipTin, SegmentSplitting is left at its default here.
                TriangleNet.Meshing.ConstraintOptions ptmescl = new TriangleNet.Meshing.ConstraintOptions();
                ptmescl.ConformingDelaunay = false;
                ptmescl.Convex = false;
                TriangleNet.Meshing.QualityOptions ppr2 = new TriangleNet.Meshing.QualityOptions();
                ppr2.SteinerPoints = 0;

                IMesh newMesh;
                // A failed triangulation reports the message and returns; nothing has been
                // registered at that point.
                try
                {
                    newMesh = polygon.Triangulate(ptmescl, ppr2);
                    progressWindow.UpdateProgress(60);
                }
                catch
                {
                    ed.WriteMessage("παραβίαση γεωμετρίας.");
                    return;
                }

                string source = tds.GetSourceFile() + "_pack";
                // Same metadata as in ClipTin, but with the _pack suffix for source and layer.
                var metadata2 = new TinMetadataHelper.TinMetadata
                {
                    XDataApplication = XdataApps.xDataTinApp,
                    Source = source,
                    Layer = tds.GetSourceFile() + "_pack",
                    FacesCount = newMesh.Triangles.Count(),
                    PointsCount = newMesh.Vertices.Count(),
                    CreationDate = DateTime.Now,
                    ModificationDateElevations = DateTime.Now,
                    Duration = 0.0,
                    SourceType = 0,
                    ServiceKey = 0,
                    BreaklinesCount = 0
                };

                // Registered before UpdateTinQueryValues, which here receives filteredPoints, the
                // sampled points before the elevation filter, not gridVertices.
                SpTinHelpers.RegisterMetaData(metadata2);

                // Update TIN data
                SpTinHelpers.UpdateTinQueryValues(newMesh, metadata2, filteredPoints);

                progressWindow.UpdateProgress(100);
            }

            if (EntryPoint.tmVM != null)
                EntryPoint.tmVM.LoadTinData(doc);

            // Refresh the view
            doc.Editor.Regen();
            Application.MainWindow.Focus();
        }

        // Keeps only the edges that belong to a single face, i.e. the outer border of the faces.
        private static List<Segment> KeepBorderSegments(List<Segment> segments)
        {
            // Grouping by EdgeKey makes an edge and its reverse equal: for two triangles sharing
            // the edge (0,0)-(1,1), the six segments form five groups, the shared one counted
            // twice is dropped, and four remain. Keys use exact double equality, so shared corners
            // must carry identical coordinates; an edge listed three or more times is dropped as
            // well.
            return segments
                .GroupBy(s => EdgeKey(s))
                .Where(g => g.Count() == 1)
                .Select(g => g.First())
                .ToList();
        }

        /// <summary>
        /// Orders the end points by X, then by Y, so direction does not matter: (5,2)-(1,7) and
        /// (1,7)-(5,2) both give (1,7,5,2), and with equal X, (3,4)-(3,1) gives (3,1,3,4). Z is
        /// ignored, so edges that differ only in height share a key.
        /// </summary>
        private static (double, double, double, double) EdgeKey(Segment s)
        {
            var a = s.GetVertex(0);
            var b = s.GetVertex(1);
            return (a.X < b.X || (a.X == b.X && a.Y <= b.Y))
                ? (a.X, a.Y, b.X, b.Y)
                : (b.X, b.Y, a.X, a.Y);
        }
    }
}
