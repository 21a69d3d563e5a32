/*
 * Rebuilds a TIN surface with Triangle.NET from what the user picks in the drawing: a single
 * vertex, a break line, or a boundary that removes faces from a stored TIN. Each entry point takes
 * the active document's editor, prompts once, and stops on cancel. The break line and boundary
 * paths follow the same sequence. They turn the picked Line, Polyline or Polyline3d into a 2D
 * polyline, drop the TIN faces that GetInnerPoints reports for it, and triangulate again with the
 * picked entity's segments as constraints. Only BuildTinFromBoundary writes results back, as xdata
 * holding the new faces and their elevation range.
 */
using System.Collections.Generic;
using System.Linq;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using CYLAVIO.Models.Cadaster;
using TriangleNet.Geometry;
using CYLAVIO.Models.Topography;
using TriangleNet;
using CYLAVIO.ViewModels;

namespace Singletons
{
    internal partial class TinCommands2
    {
        /// <summary>
        /// Prompts for one point, adds it to the contour polygon and returns the mesh triangulated
        /// anew from it. The tin_faces, mesh and tin_id arguments are not read here. Returns
        /// null when the user cancels, so callers must check for null before using the result.
        /// </summary>
        public static TriangleNet.Meshing.IMesh AddPointToMesh(List<TriFace> tin_faces, TriangleNet.Meshing.IMesh mesh, Polygon contour, string tin_id)
        {
            //Get active document
            LanlaZa.ApplicationServices.Document acDoc = LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
            //Get database of active document
            Database acCurDb = acDoc.Database;
            //Get editor from the active document
            LanlaZa.EditorInput.Editor ed = acDoc.Editor;
            //Prompt user to pick a point
            LanlaZa.EditorInput.PromptPointOptions pPtOpts = new LanlaZa.EditorInput.PromptPointOptions("\n" + Lang._("Pick point for new vertex:"));
            LanlaZa.EditorInput.PromptPointResult pPtRes = ed.GetPoint(pPtOpts);
            if (pPtRes.Status == LanlaZa.EditorInput.PromptStatus.Cancel) return null;
            var pickedPt = pPtRes.Value;

            // Triangle.NET vertices are 2D, so the picked elevation is stored through SetZ and
            // narrowed to float: 1234.5678901 keeps about seven significant digits, becoming about
            // 1234.568.
            TriangleNet.Geometry.Vertex v = new Vertex(pickedPt.X, pickedPt.Y);
            v.SetZ((float)pickedPt.Z);
            // The vertex goes into the caller's Polygon, so the contour grows across calls, and
            // the whole mesh is rebuilt from it rather than updated in place.
            contour.Add(v);
            mesh = contour.Triangulate();
            return mesh;
        }

        /// <summary>
        /// Lets the user pick a break line and returns a mesh constrained by it, or null on cancel.
        /// Faces that GetInnerPoints reports for the line are dropped from tin_faces. The edges of
        /// the remaining faces and the picked entity's own segments are then passed to
        /// mesh.Triangulate. The contour argument is not read.
        /// </summary>
        public static TriangleNet.Meshing.IMesh AddBoundaryEntityToMesh(List<TriFace> tin_faces, TriangleNet.Meshing.IMesh mesh, Polygon contour, string tin_id)
        {

            //Get active document
            LanlaZa.ApplicationServices.Document acDoc = LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
            //Get database of active document
            Database acCurDb = acDoc.Database;
            //Get editor from the active document
            LanlaZa.EditorInput.Editor ed = acDoc.Editor;
            //Prompt user to select a polyline
            LanlaZa.EditorInput.PromptEntityOptions pPtOpts = new LanlaZa.EditorInput.PromptEntityOptions("\n" + Lang._("Select new break line:"));
            pPtOpts.SetRejectMessage("\nOnly lines and polylines are allowed.");
            // With false as the second argument, classes derived from these types are accepted as
            // well.
            pPtOpts.AddAllowedClass(typeof(Teigha.DatabaseServices.Polyline), false);
            pPtOpts.AddAllowedClass(typeof(Teigha.DatabaseServices.Line), false);
            pPtOpts.AddAllowedClass(typeof(Teigha.DatabaseServices.Polyline3d), false);

            LanlaZa.EditorInput.PromptEntityResult pPtRes = ed.GetEntity(pPtOpts);
            if (pPtRes.Status == LanlaZa.EditorInput.PromptStatus.Cancel) return null;
            ObjectId polylineId = pPtRes.ObjectId;
            Teigha.DatabaseServices.Entity entity = polylineId.GetObject(OpenMode.ForRead) as Teigha.DatabaseServices.Entity;

            // Each branch reaches the same SP_Polyline form through cad_to_excel.convert_polyline;
            // a Line or Polyline3d first becomes a temporary 2D polyline, disposed by its using
            // block once converted.
            SP_Polyline sp_pl = new SP_Polyline();

            if (entity is Teigha.DatabaseServices.Line)
            {
                Teigha.DatabaseServices.Line line = polylineId.GetObject(OpenMode.ForRead) as Teigha.DatabaseServices.Line;
                using (Teigha.DatabaseServices.Polyline tmp_pline = LineToPolyline(line))
                {
                    sp_pl = cad_to_excel.convert_polyline(tmp_pline);
                }
            }
            else if (entity is Teigha.DatabaseServices.Polyline3d)
            {
                Teigha.DatabaseServices.Polyline3d poli3d = entity as Teigha.DatabaseServices.Polyline3d;
                // The 3D vertices are read through the ObjectId rather than from the cast entity.
                Teigha.Geometry.Point3dCollection p3dCol = polylineId.GetPoints();
                using (Teigha.DatabaseServices.Polyline tmp_pline = p3dColToPolyline(p3dCol))
                {
                    sp_pl = cad_to_excel.convert_polyline(tmp_pline);
                }
            }
            else
            {
                using (Teigha.DatabaseServices.Polyline poly = entity as Teigha.DatabaseServices.Polyline)
                {
                    sp_pl = cad_to_excel.convert_polyline(poly);
                }
            }

            // Going through SP_Polyline gives GetInnerPoints one polyline type, whichever entity
            // was picked.
            Teigha.DatabaseServices.Polyline pl = sp_pl.GetAsPolyline(false);
            
            ObjectIdCollection col = GetInnerPoints(pl, tin_id);
            List<TriFace> breaklineVertices = Save_data.get_vertices_from_ObjectIdCollection(col, null);
            // Enumerable.Except returns distinct elements. It removes every face that equals, by
            // TriFace's equality, an inner face, and it also collapses duplicates among the faces
            // that are kept.
            List<TriFace> tin_faces_without_breakline = tin_faces.Except(breaklineVertices).ToList();
            (var new_vertices, var new_segments) = Save_data.get_points_and_segments_from_polygon(polylineId);
            // The picked entity's segments come first, then every edge of each kept face, so both
            // the break line and the existing triangle edges constrain the new mesh.
            new_segments.AddRange(Save_data.get_segments_from_trifaces(tin_faces_without_breakline));
            mesh = mesh.Triangulate(new_segments);
            return mesh;
        }

        /// <summary>
        /// Removes the faces covered by a picked boundary from the stored TIN, then triangulates
        /// what remains and saves the result. The boundary's segments are inserted into the new
        /// mesh, and the faces are written back with fresh min and max elevations. Nothing changes
        /// if no TIN object is found or the pick is cancelled.
        /// </summary>
        public static void BuildTinFromBoundary()
        {
            //Get active document
            LanlaZa.ApplicationServices.Document acDoc = LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
            //Get database of active document
            Database acCurDb = acDoc.Database;
            //Get editor from the active document
            LanlaZa.EditorInput.Editor ed = acDoc.Editor;
            //Get the tin object and its data
            ObjectId tinObjectId = Save_data.get_objectid_by_name("");
            if (tinObjectId == ObjectId.Null) return;
            (string tin_id, double min, double max) = Save_data.get_tin_data(tinObjectId);
            // tin_id links the TIN record to its face objects; the min and max read with it are
            // replaced at the end by values computed from the new faces.
            ObjectIdCollection tinObjects = Save_data.get_tin_objects(tin_id);
            //Prompt user to select a boundary line
            LanlaZa.EditorInput.PromptEntityOptions pPtOpts = new LanlaZa.EditorInput.PromptEntityOptions("\nSelect new break line:");
            pPtOpts.SetRejectMessage("\nOnly lines and polylines are allowed.");
            pPtOpts.AddAllowedClass(typeof(Teigha.DatabaseServices.Polyline), false);
            pPtOpts.AddAllowedClass(typeof(Teigha.DatabaseServices.Line), false);
            pPtOpts.AddAllowedClass(typeof(Teigha.DatabaseServices.Polyline3d), false);

            LanlaZa.EditorInput.PromptEntityResult pPtRes = ed.GetEntity(pPtOpts);
            if (pPtRes.Status == LanlaZa.EditorInput.PromptStatus.Cancel) return;
            ObjectId polylineId = pPtRes.ObjectId;
            Teigha.DatabaseServices.Line line = polylineId.GetObject(OpenMode.ForRead) as Teigha.DatabaseServices.Line;
            // Only a Line gives a value here. For a Polyline or Polyline3d the cast above yields
            // null, so those are taken from the entity itself.
            Teigha.DatabaseServices.Polyline pl = line != null ? LineToPolyline(line)
                : polylineId.GetObject(OpenMode.ForRead) is Teigha.DatabaseServices.Polyline3d ? p3dColToPolyline(polylineId.GetPoints())
                : polylineId.GetObject(OpenMode.ForRead) as Teigha.DatabaseServices.Polyline;

            // Faces come from the TIN's objects saved in the drawing, not from any mesh held in
            // memory.
            List<TriFace> tin_faces = Save_data.get_vertices_from_ObjectIdCollection(tinObjects, null);
            ObjectIdCollection col = GetInnerPoints(pl, tin_id);
            List<TriFace> breaklineVertices = Save_data.get_vertices_from_ObjectIdCollection(col, null);
            List<TriFace> tin_faces_without_breakline = tin_faces.Except(breaklineVertices).ToList();
            Polygon contour_with_breakline = new Polygon();
            List<Point3d> pts_3d = Save_data.get_points_from_trifaces(tin_faces_without_breakline);
            // Each face adds three new Vertex objects and its three edges, so a corner shared by n
            // faces is added n times; two faces sharing an edge add six vertices and six segments.
            foreach (var tmp_tf in tin_faces_without_breakline)
            {
                Point3d v1 = tmp_tf.get_vertice_1();
                double v1_point_x = v1.X;
                double v1_point_y = v1.Y;
                double v1_point_z = v1.Z;
                var p1 = new TriangleNet.Geometry.Vertex(v1_point_x, v1_point_y);
                p1.SetZ((float)v1_point_z);

                Point3d v2 = tmp_tf.get_vertice_2();
                double v2_point_x = v2.X;
                double v2_point_y = v2.Y;
                double v2_point_z = v2.Z;
                var p2 = new TriangleNet.Geometry.Vertex(v2_point_x, v2_point_y);
                p2.SetZ((float)v2_point_z);

                Point3d v3 = tmp_tf.get_vertice_3();
                double v3_point_x = v3.X;
                double v3_point_y = v3.Y;
                double v3_point_z = v3.Z;
                var p3 = new TriangleNet.Geometry.Vertex(v3_point_x, v3_point_y);
                p3.SetZ((float)v3_point_z);

                contour_with_breakline.Add(p1);
                contour_with_breakline.Add(p2);
                contour_with_breakline.Add(p3);

                Segment s1 = new Segment(p1, p2);
                Segment s2 = new Segment(p2, p3);
                Segment s3 = new Segment(p3, p1);
                // false tells Polygon.Add not to insert the segment endpoints again, since p1, p2
                // and p3 were added just above.
                contour_with_breakline.Add(s1, false);
                contour_with_breakline.Add(s2, false);
                contour_with_breakline.Add(s3, false);


            }
            TriangleNet.Meshing.ConstraintOptions constraintOptions = new TriangleNet.Meshing.ConstraintOptions();
            // Convex false lets Triangle.NET remove triangles outside the outer segments instead
            // of keeping the whole convex hull of the vertices; ConformingDelaunay false keeps
            // face edges as plain constraints without extra Delaunay-conforming subdivision.
            constraintOptions.Convex = false;
            constraintOptions.ConformingDelaunay = false;
            constraintOptions.SegmentSplitting = 0;
            var Constraints = constraintOptions;

            var Quality = new TriangleNet.Meshing.QualityOptions();
            Quality.MinimumAngle = 0;

            TriangleNet.Meshing.IMesh new_mesh = contour_with_breakline.Triangulate(Constraints);

            (var new_vertices, var new_segments) = Save_data.get_points_and_segments_from_polygon(polylineId);
            // The boundary's segments go in only after the first triangulation, into the mesh
            // built from the kept faces.
            new_mesh = new_mesh.Triangulate(new_segments);
            // An empty face list here would make Min and Max below throw
            // InvalidOperationException.
            tin_faces = mesh_lib.convert_mesh_to_line_trifaces(new_mesh);
            min = tin_faces.Min(i => i.get_min_z());
            max = tin_faces.Max(i => i.get_max_z());
            // DXF xdata group codes: 1001 is the registered application name, 1000 a string (the
            // TIN id), 1040 reals for min and max elevation, and 1071 a 32-bit integer face count.
            // For example, 250 faces spanning 101.2 to 118.7 store those two reals and 250.
            ResultBuffer resultBuffer = new ResultBuffer(new TypedValue(1001, CYLAVIO.Settings.XdataApps.xDataTinApp), new TypedValue(1000, tin_id),
                            new TypedValue(1040, min), new TypedValue(1040, max),
                            new TypedValue(1071, tin_faces.Count));
            Save_data.add_xdata_to_ObjectId(tin_faces, "TIN", resultBuffer);
        }
    }
}
