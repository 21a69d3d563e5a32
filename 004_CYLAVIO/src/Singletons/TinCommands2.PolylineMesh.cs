/*
 * Builds a TriangleNet mesh from the triangles of the given surfaces, bounded by a polyline the
 * user picks or draws. BuildMeshFromPolyline reads the surface triangles and gives each polyline
 * vertex the height of the triangle under it. It turns the usable triangles into segments and
 * passes them through RebuildPolygon. It then adds the boundary ring and triangulates while a
 * progress meter runs. It returns the mesh with the polyline points, or two nulls on any early
 * exit or failure. AddContourToPolygon2 adds a contour's new points and its consecutive segments
 * to an existing polygon.
 */
using Teigha.Runtime;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using System;
using System.Linq;
using System.Collections.Generic;
using LanlaZa.ApplicationServices;
using LanlaZa.DatabaseServices;
using LanlaZa.EditorInput;
using TriangleNet.Geometry;
using Exception = System.Exception;
using AcadApp = LanlaZa.ApplicationServices.Application;

using CYLAVIO;
using CYLAVIO.Models.Topography;
using CYLAVIO.Settings;


namespace Singletons
{
	internal partial class TinCommands2
	{
		public static (TriangleNet.Meshing.IMesh, Point3dCollection) BuildMeshFromPolyline(ResultBuffer args, ObjectIdCollection surfaceIds)
		{
			Document @_Document = AcadApp.DocumentManager.MdiActiveDocument;
			Teigha.DatabaseServices.Database database = @_Document.Database;
			Editor editor = @_Document.Editor;
			if (!CYLAVIO.EntryPoint.LicenseKey)
			{
				editor.WriteMessage("\n" + LangMngr._Language.CMD_CreateXLSEsurfaceidentity_);
				return ((TriangleNet.Meshing.IMesh)null, (Point3dCollection)null);
			}
			long isXLSE = DREapp.CadFunc.IsXLSE(database);
			if (isXLSE == LanlaZaApp.IsXLSEmodeFeb)
			{
				System.Windows.Forms.MessageBox.Show(LangMngr._Language.CMD_XLSEmodeNotSupported);
				return ((TriangleNet.Meshing.IMesh)null, (Point3dCollection)null);
			}
			LanlaZaApp.SetXDataApps(XdataApps.xdataXLSECapp);
			//获取所有的三角形
			List<TriFace> triFaces = XLSEUtils.GetAllTriFace(surfaceIds, 0.01);
			List<Point3d> points = TriFaceUtils.ConvertToPoint3d(triFaces);
			ObjectId promptObjid = ObjectId.Null;
			PromptEntityOptions peOpt = new PromptEntityOptions("\n" + LangMngr._Language.CMD_DeleteOpenedPolyline_SelectBndPoly_);
			peOpt.SetRejectMessage("\n" + LangMngr._Language.CMD_DeleteOpenedPolyline_CannotSelectThisPolyline_Pleasereselect_);
			// Only Polyline entities can be picked, matched exactly and not by derived type.
			peOpt.AddAllowedClass(typeof(Polyline), true);
			peOpt.Keywords.Add("Draw");
			peOpt.Keywords.Default = "Draw";
			peOpt.AllowNone = true;
			PromptEntityResult peRes = editor.GetEntity(peOpt);
			if (peRes.Status == PromptStatus.Cancel)
				return ((TriangleNet.Meshing.IMesh)null, (Point3dCollection)null);
			// Any status other than Cancel and OK goes to the else branch, including the Draw
			// keyword and an empty Enter. That branch draws a new polyline.
			if (peRes.Status == PromptStatus.OK)
			{
				promptObjid = peRes.ObjectId;
			}
			else
				promptObjid = PolylineCommands2.AddPolylineToModelSpace();
			if (promptObjid == ObjectId.Null)
				return ((TriangleNet.Meshing.IMesh)null, (Point3dCollection)null);
			// ObjectId.GetObject opens through the top transaction, so the caller must already
			// have one started.
			Point3dCollection pts = DisplayCommonApp.TryGetPolyptsObject(promptObjid.GetObject(OpenMode.ForRead) as Polyline);
			TriangleNet.Geometry.Polygon poly = new TriangleNet.Geometry.Polygon();
			List<TriangleNet.Geometry.Vertex> vertices = new List<TriangleNet.Geometry.Vertex>();
			foreach (Point3d p in pts)
			{
				Point2d pt = new Point2d(p.X, p.Y);
				var tri = XLSEUtils.MatchTriFaceByPoint(triFaces, pt);
				if (tri != null)
				{
					var height = XLSEUtils.GetPointHeightByTri(tri, pt);
					// Points outside every triangle, and points whose height is NaN, zero or
					// infinite, are skipped. The ring can therefore have fewer points than the
					// polyline.
					if (double.IsNaN(height) || height == 0 || double.IsInfinity(height))
						continue;
					var v = new TriangleNet.Geometry.Vertex(pt.X, pt.Y);
					v.Height = height;
					vertices.Add(v);
				}
			}
			// Closes the ring by repeating the first vertex. For example, four usable corners give
			// five vertices. With zero or one usable vertex the method returns nulls.
			if (vertices.Count > 1)
				vertices.Add(vertices.First());
			else
				return ((TriangleNet.Meshing.IMesh)null, (Point3dCollection)null);

			List<TriangleNet.Geometry.Segment> segs = new List<TriangleNet.Geometry.Segment>();
			foreach (var t in triFaces)
			{
				var v1 = t.Vertex1();
				var v2 = t.Vertex2();
				var v3 = t.Vertex3();
				Point3d p1 = new Point3d(v1.X, v1.Y, v1.Z);
				Point3d p2 = new Point3d(v2.X, v2.Y, v2.Z);
				Point3d p3 = new Point3d(v3.X, v3.Y, v3.Z);
				// Triangles with any Z above LSplus.DouLarge, or any Z equal to zero, give no
				// segments.
				if ((p1.Z > LSplus.DouLarge) || (p2.Z > LSplus.DouLarge) || (p3.Z > LSplus.DouLarge))
				{
					//符合XLSE更新逻辑的范围
					continue;
				}
				if ((p1.Z == 0) || (p2.Z == 0) || (p3.Z == 0))
				{
					continue;
				}
				// Repeating p3 as the fourth corner makes the Face a triangle. It is never added
				// to the database, so it is disposed right after conversion.
				var f = new Teigha.DatabaseServices.Face(p1, p2, p3, p3, false, false, false, false);
				try { segs.Add(XLSEUtils.ConvertToSegment(f)); } finally { if (f != null) f.Dispose(); }
			}
			if (segs.Count > 0)
			{
				foreach (var sg in segs)
				{
					poly.Add(sg, false);
				}
			}
			// The boundary ring goes into the polygon returned by RebuildPolygon, not into poly.
			var temp = RebuildPolygon(poly);
			var pol = new TriangleNet.Geometry.Contour(vertices, 0, false);
			pol = NormalizeContour(pol);
			if (pol.Points.Count > 0)
				temp.Add(pol, false);
			TriangleNet.Meshing.ConstraintOptions constraintOptions = new TriangleNet.Meshing.ConstraintOptions();
			constraintOptions.ConformingDelaunay = false;
			constraintOptions.Convex = false;
			var options = constraintOptions;
			TriangleNet.Meshing.QualityOptions qualityOptions = new TriangleNet.Meshing.QualityOptions();
			// With zero Steiner points, every mesh vertex comes from the input points.
			qualityOptions.SteinerPoints = 0;
			var qulities = qualityOptions;
			TriangleNet.Meshing.IMesh mesh = null;
			ProgressMeter pMeter = new ProgressMeter();
			pMeter.SetLimit(100);
			pMeter.Start(LangMngr._Language.element_analysis);
			pMeter.MeterProgress();
			// Advances the meter SPCommonApp.iCtimes times, sleeping and pumping messages, so the
			// UI repaints before Triangulate blocks.
			for (int I = 0; I < SPCommonApp.iCtimes; I++)
			{
				pMeter.MeterProgress();
				System.Threading.Thread.Sleep(1);
				System.Windows.Forms.Application.DoEvents();
			}

			try
			{
				mesh = temp.Triangulate(options, qulities);
				pMeter.MeterProgress();
				System.Threading.Thread.Sleep(1);
				System.Windows.Forms.Application.DoEvents();
				pMeter.Stop();
				return (mesh, pts);
			}
			catch (Exception)
			{
				pMeter.MeterProgress();
				System.Threading.Thread.Sleep(1);
				System.Windows.Forms.Application.DoEvents();
				pMeter.Stop();
				return (null, null);
			}
		}


		/// <summary>
		/// Changes the given polygon in place and returns it. It throws ArgumentException when
		/// either argument is null.
		/// </summary>
		public static TriangleNet.Geometry.Polygon AddContourToPolygon2(TriangleNet.Geometry.Polygon poly, TriangleNet.Geometry.Contour hole)
		{
			//不知为何，这个Hole 与边界点重叠时 当没有洞一样，不报错误
			if (poly == null || hole == null)
			{
				throw new ArgumentException("Parameters cannot be null.");
			}

			var contour = NormalizeContour(hole);
			var points = contour.Points;
			foreach (var point in points)
			{
				var pAdd = new
				{ Vertex = point };
				// A point is added only if no existing point has exactly the same X and Y.
				if (poly.Points.Any(v => v.X == pAdd.Vertex.X && v.Y == pAdd.Vertex.Y) == false)
				{
					poly.Add(pAdd.Vertex);
				}
			}

			//添加该洞的所有线段，不然在网格化时，会把类似 树一样的洞给平掉
			for (int i = 0; i < contour.Points.Count - 1; i++)
			{
				var pStart = contour.Points[i];
				var pEnd = contour.Points[i + 1];
				poly.Add(new TriangleNet.Geometry.Segment(pStart, pEnd), false);
			}

			return poly;
		}
	}
}
