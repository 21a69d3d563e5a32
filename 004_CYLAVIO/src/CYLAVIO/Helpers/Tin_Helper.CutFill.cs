/*
 * Builds constrained TriangleNet meshes from segments, a contour and loose vertices, and turns
 * AutoCAD Face entities from the working database into TriFace objects. clipTin reads the faces
 * and an offset edge for each in one transaction. It then samples an elevation at each boundary
 * vertex lying on some face and meshes those edges with that contour through ClipHelper.temp.
 * Finally it keeps only non-degenerate triangles whose centroid falls inside the polyline.
 */
using System;
using System.Collections.Generic;
using Teigha.Geometry;
using BIMOnline.AutoCAD;
using TriangleNet.Geometry;
using TriangleNet.Meshing;
using TriangleNet.Topology;
using Teigha.DatabaseServices;
using CYLAVIO.Models.Topography;
using CYLAVIO.AutoCAD.Service.TIN;


namespace CYLAVIO.Helpers
{
	public partial class Tin_Helper
	{
	
		public static IMesh GenerateMeshLevel1(List<Segment> segs, Contour ctr)
		{
		
			ConstraintOptions option = new ConstraintOptions();
			option.SegmentSplitting = 1;
			option.Convex = true;

			Polygon polygon = new Polygon();

			if (segs.Count > 0)
			{
				foreach (var seg in segs)
				{
					// The true flag also inserts the segment's endpoints as polygon vertices.
					polygon.Add(seg, true);
				}
			}

			// A contour of three or fewer points is skipped, so the mesh then rests on the
			// segments alone.
			if (ctr.Points.Count > 3)
				polygon.Add(ctr);


			// Quality options stay at their defaults here, so no angle or area refinement is
			// requested.
			QualityOptions qoption = new QualityOptions();
			option.ConformingDelaunay = true;
		
			
			
			try
			{
				IMesh result = polygon.Triangulate(option, qoption);
			
				return result;
			}
			catch (Exception ex)
			{
				// Triangulation failures are logged and reported as null, so callers must check
				// the result.
				Log.LogInformation(Log.CategoryName.Application, "108", "TriangleNet Polygon", ex.Message.ToString());

				return null;
			}
			

		}
		
		public static IMesh GenerateMeshCutFill(List<Vertex> vertices,List<Segment> segs,Contour ctr)
		{
			
			
			
			ConstraintOptions option = new ConstraintOptions();
			option.SegmentSplitting = 1;
			option.Convex = true;

			Polygon polygon = new Polygon();

			if (segs.Count > 0)
			{
				foreach (var seg in segs)
				{
					// Unlike GenerateMeshLevel1, endpoints are not inserted as separate vertices
					// here.
					polygon.Add(seg);
				}
			}

			if (ctr.Points.Count > 3)
			{
				polygon.Add(ctr);
			}

			//add contour vertices
			if (vertices.Count > 0)
			{
				foreach (var vertex in vertices)
				{
					polygon.Add(vertex);
				}
			}
			
			
			
			QualityOptions qoption = new QualityOptions();
			option.ConformingDelaunay = true;
			// Requests refinement to angles of at least 20 degrees and triangle areas of at most
			// 10 square drawing units.
			qoption.MinimumAngle = 20;
			qoption.MaximumArea = 10;
		
			
			
			try
			{
				IMesh result = polygon.Triangulate(option, qoption);
			
				return result;
			}
			catch (Exception)
			{
				// Any failure returns null without logging.
				return null;
			}
			
			
			
		}
		

		public static List<TriFace> getTriList(ObjectIdCollection ids)
		{
			List<TriFace> TriaList = new List<TriFace>();
			Database db = HostApplicationServices.WorkingDatabase;
			using (Transaction trans = db.TransactionManager.StartTransaction())
			{
				foreach (ObjectId id in ids)
				{
					Face face = (Face)trans.GetObject(id, OpenMode.ForRead);
					TriFace tri = new TriFace(face);
					tri.color = FaceHelper.GetFaceColor(face);
					TriaList.Add(tri);
				}
                trans.Commit();
			}
			return TriaList;
		}


		

		public static List<TriFace> clipTin(ObjectIdCollection ids, Polyline boundary)
		{
			List<TriFace> TriaList = new List<TriFace>();
			Database db = HostApplicationServices.WorkingDatabase;
			List<TriFace> TriaToClip = new List<TriFace>();
			List<Segment> edges = new List<Segment>();
			List<Triangle> trias = new List<Triangle>();
            using (Transaction trans = db.TransactionManager.StartTransaction())
			{
				var pts = boundary.GetPointsSd();
				foreach (ObjectId id in ids)
				{
					Face face = (Face)trans.GetObject(id, OpenMode.ForRead);
					TriFace tri = new TriFace(face);
					tri.color = FaceHelper.GetFaceColor(face);
					TriaToClip.Add(tri);
					// Each face contributes one offset edge, in the same order as TriaToClip.
					edges.Add(ClipHelper.OffsetEdgeFace(face));
				}
                trans.Commit();
			}
			List<Vertex> vtx = new List<Vertex>();
			for(int i = 0; i < boundary.NumberOfVertices; i += 1)
			{
				Point2d pt = boundary.GetPoint2dAt(i);
				// Boundary vertices that lie on no face are dropped, so the contour can have fewer
				// points than the polyline.
				TriFace z = ClipHelper.triContainsPoint(TriaToClip,pt);
				if(z != null)
				{
					double zz = ClipHelper.getZPoint(z, pt);
					Vertex addv = new Vertex(pt.X, pt.Y);
					addv.Z = zz;
					vtx.Add(addv);
				}
			}
			Contour outerBoundaryregardlessZ = new Contour(vtx);
			IMesh mesh = null;
			mesh = ClipHelper.temp(edges, outerBoundaryregardlessZ);
			// A failed mesh from ClipHelper.temp makes the whole clip return null.
			if(mesh == null)return null;
			foreach(Triangle tri in mesh.Triangles)
			{
				Vertex v0 = tri.GetVertex(0);
				Vertex v1 = tri.GetVertex(1);
				Vertex v2 = tri.GetVertex(2);
				Point3d p0 = new Point3d(v0.X, v0.Y, v0.Z);
				Point3d p1 = new Point3d(v1.X, v1.Y, v1.Z);
				Point3d p2 = new Point3d(v2.X, v2.Y, v2.Z);
				// This is the plan-view cross product, and zero means collinear vertices; for
				// example, (0,0), (1,1), (2,2) gives 1·2 − 2·1 = 0, so the triangle is skipped.
				if((p1.X - p0.X) * (p2.Y - p0.Y) - (p2.X - p0.X) * (p1.Y - p0.Y) != 0)
				{
					var t = new TriFace(p0, p1, p2);
					Point3d p = t.getCentroid();
					// Triangles whose centroid lies outside the boundary polyline are discarded.
					if(ClipHelper.getIfPointInsideContour(p,boundary))
					{
						TriaList.Add(t);
					}
				}
			}
			return TriaList;
		}

	}
}
