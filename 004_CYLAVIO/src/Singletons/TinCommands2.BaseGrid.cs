/*
 * Builds a Triangle.NET mesh for the base grid from the Delaunay triangles of the given contour
 * entities. It first checks a license flag and that the drawing has grade contour lines, then
 * prompts for a base grid height and clamps it to a fixed range. ApplyHeightChangeToPViewVertices
 * turns the triangle vertices and that height into a point set. Each of those points that falls
 * inside a source triangle gets its height from that triangle, and the kept points form a closed
 * boundary contour. Edges of triangles with usable heights become constraint segments, and the
 * combined polygon is triangulated. The method returns the mesh with the changed points, or (null,
 * null) on any early exit or triangulation failure.
 */
using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using LanlaZa.Runtime;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using CYLAVIO.Models.Topography;
using TriangleNet.Geometry;
using TriangleNet.Meshing;
using System;
using System.Collections.Generic;
using System.Linq;
using Vertex = TriangleNet.Geometry.Vertex;
using Polygon = TriangleNet.Geometry.Polygon;
using Face = Teigha.DatabaseServices.Face;


/// <summary>
/// This class creates the inner Delauney triangle mesh representing the topography in the basegrid
/// </summary>

namespace Singletons
{
    internal partial class TinCommands2
    {
        public static (IMesh, Point3dCollection) BuildSurfaceMesh(ResultBuffer args, ObjectIdCollection contourIds)
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            Editor ed = doc.Editor;
            // When the LicenseKey flag is true, an error is written to the editor and nothing in
            // the drawing is read or registered.
            if (true == CYLAVIO.EntryPoint.LicenseKey) { ed.WriteMessage(AutoLocalisation.Instance.Translate("Error", (int)AutoStringId.SPCError) + AutoLocalisation.Instance.Translate("Basegrid not creted  - Check drawing storeys", (int)AutoStringId.SPCSetDrawingStoreys)); return (null, null); }
            if (0 == NumOfGradeContourLines(db)) { System.Windows.Forms.MessageBox.Show(AutoLocalisation.Instance.Translate("Basegrid not created", (int)AutoStringId.BasegridNotCreated), AutoLocalisation.Instance.Translate("No Grade Contours Found", (int)AutoStringId.GradeConourNotFound)); return (null, null); }
            db.RegisterApp(Settings.XdataApps.xdataXLSECapp);
            List<TriFace> delTriangles = GetDelaunayTrianglesFromCETopo(contourIds);
            List<Point3d> verts = GetDfVerticesFromCETopo(delTriangles);
            // A height of zero aborts the build; any other value is clamped, so a value below
            // ConstMinimumHeight becomes ConstMinimumHeight and one above ConstMaximumHeight
            // becomes ConstMaximumHeight.
            double baseGridheight = ValidateBaseGridHeight(ed, GetPromptDoubleBaseGridHeight(ed, Utils.ConstBasegridHeight));
            if (0 == baseGridheight) return (null, null);
            if (baseGridheight < Utils.ConstMinimumHeight) baseGridheight = Utils.ConstMinimumHeight;
            if (baseGridheight > Utils.ConstMaximumHeight) baseGridheight = Utils.ConstMaximumHeight;
            Point3dCollection vertsOut = ApplyHeightChangeToPViewVertices(verts, baseGridheight);
            IPolygon inputPoly = new Polygon();
            List<Vertex> bg = new List<Vertex>();
            foreach (Point3d pt in vertsOut)
            {
                Point2d vrt = new Point2d();
                UpdateCoordinates(ref vrt, pt.X, pt.Y);
                TriFace dv = FindTriangleAtPoint(delTriangles, vrt);
                // A point outside every source triangle gets no height and is left out of the
                // boundary.
                if (null != dv)
                {
                    double zzz = InterpolateHeight(dv, vrt);
                    // Interpolated heights outside the open range -50000 to 70000 are dropped, so
                    // the boundary holds only points with heights in that range.
                    if ((zzz > -50000) && (zzz < 70000))
                    {
                        Vertex vert = UpdatePolyVertex(vrt.X, vrt.Y);
                        AddHeightToVertex(vert, zzz);
                        bg.Add(vert);
                    }
                }
            }
            //Now the bg has the boundary polygon of the grid

            if (bg.Count > 0) bg.Add(bg.First());

            List<Segment> bglines = new List<Segment>();
            foreach (var delTri in delTriangles)
            {
                Vertex v0 = GetPoly2dVertex(delTri, delTri.V0);
                Vertex v1 = GetPoly2dVertex(delTri, delTri.V1);
                Vertex v2 = GetPoly2dVertex(delTri, delTri.V2);
                Point3d pt1 = new Point3d();
                Point3d pt2 = new Point3d();
                Point3d pt3 = new Point3d();
                UpdateCoordinates(ref pt1, v0.X, v0.Y, v0.Z);
                UpdateCoordinates(ref pt2, v1.X, v1.Y, v1.Z);
                UpdateCoordinates(ref pt3, v2.X, v2.Y, v2.Z);

                // A triangle is skipped if any corner's Z is above 70000 or exactly zero, so only
                // fully known triangles give segments.
                if ((pt1.Z > 70000) || (pt2.Z > 70000) || (pt3.Z > 70000)) continue;
                if ((0 != pt1.Z) && (0 != pt2.Z) && (0 != pt3.Z))
                {
                    // Repeating the third point as the fourth corner makes the Face a triangle.
                    Face f = new Face(pt1, pt2, pt3, pt3, true, true, true, false);
                    try
                    {
                        bglines.Add(f.Edge);
                    }
                    finally
                    {
                        // The Face is disposed in finally, so it is released even if reading Edge
                        // or adding it throws.
                        f.Dispose();
                    }
                }

            }
            if (bglines.Count > 0)
            {
                // The true flag makes Polygon.Add also insert each segment's endpoints as polygon
                // points.
                foreach (var l in bglines)
                {
                    ((Polygon)inputPoly).Add(l, true);
                }
            }
            
            if (bg.Count > 0)
            {
                // The boundary is added with marker 1 and the convex flag set.
                Contour contour = new Contour(bg, 1, true);
                if (contour.Points.Count > 0) ((Polygon)inputPoly).Add(contour);
            }
            ConstraintOptions o = new ConstraintOptions();
            // Conforming Delaunay lets the mesher insert extra points on segments, and Convex
            // meshes the whole convex hull rather than only the region enclosed by segments.
            o.ConformingDelaunay = true;
            o.Convex = true;
            QualityOptions q = new QualityOptions();
            // A minimum angle of zero sets no angle limit for quality refinement.
            q.MinimumAngle = 0;
            IMesh mesh = null;
            try
            {
                mesh = mesh = inputPoly.Triangulate(o, q);
                return (mesh, vertsOut);
            }
            catch (Exception)
            {
                // Any exception thrown while triangulating gives (null, null) rather than a
                // partial mesh.
                return (null, null);
            }
        }
    }
}
