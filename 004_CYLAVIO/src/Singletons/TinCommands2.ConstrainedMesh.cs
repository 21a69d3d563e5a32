/*
 * Two editor commands rebuild a TIN surface by re-triangulating its existing triangular faces with
 * Triangle.NET and drawing the result as new faces tagged with TIN xdata. Each command finds a
 * named TIN layer, reads that TIN's source path, collects the faces stored under that path and
 * turns every face into three vertices plus three edge segments of a Polygon. After triangulation
 * the user picks points in the drawing: CreateConstrainedMesh passes two picks to an edge swap,
 * and CreateQualityMesh passes one pick to a crop. The resulting triangles are checked against a
 * minimum count, their elevation range is measured, and they are drawn with an xdata buffer
 * recording the source path, the range and a type code.
 */
namespace Singletons
{
		using LanlaZa.ApplicationServices;
		using LanlaZa.EditorInput;
		using Teigha.DatabaseServices;
		using Teigha.Geometry;
		using XdataApps = global::CYLAVIO.Settings.XdataApps;
		using TriangleNet.Geometry;
		using TriangleNet.Meshing;
		using System.Collections.Generic;

	internal partial class TinCommands2
	{
				/// <summary>
				/// Runs in the active document's editor; it stops silently when the layer is
				/// missing, when the user cancels either pick, or when too few triangles result.
				/// </summary>
				public static void CreateConstrainedMesh()
				{
						Document doc = Application.DocumentManager.MdiActiveDocument;
						Database db = doc.Database;
						Editor ed = doc.Editor;
						
						// ObjectId.Null marks a missing layer, so the command ends before reading
						// any TIN data.
						ObjectId tinLayId = ObjectIdByName.GetId(global::CYLAVIO.Settings.DTMSettings.GeneratedMeshTinLayerName);
						if (tinLayId == ObjectId.Null)
								return;

					// The tuple holds the TIN's source path first; that path selects the faces
					// below and is also written back into the new faces' xdata.
					var info = TinInfoReader.GetTinInfo(tinLayId);
					string bmpPath = info.Item1;
					double gridStep = info.Item2;
					double noDataValue = info.Item3;

					ObjectIdCollection faceIds = TinFaceIdCollector.GetObjectIds(bmpPath);
					// The numeric argument comes from the resource table and is passed unchanged
					// to the face-list builder.
					List<global::CYLAVIO.Models.Topography.TriFace> sourceFaces = TriFaceListBuilder.GetTriFaces(faceIds, ResourceConstants.ReadDouble(225760));
			
					TriangleNet.Geometry.Polygon poly = new TriangleNet.Geometry.Polygon();
					List<Point3d> sourcePoints = TriFaceVertexCollector.GetPoints(sourceFaces);

					// Every face creates its own Vertex objects, so a corner shared by three faces
					// is added three times; for example, 100 source faces give 300 vertex
					// additions and 300 segment additions.
					foreach (global::CYLAVIO.Models.Topography.TriFace face in sourceFaces)
					{
						Point3d p1 = TriFaceFirstVertexReader.GetPoint1(face);
						TriangleNet.Geometry.Vertex v1 = new TriangleNet.Geometry.Vertex(p1.X, p1.Y);
						// Triangle.NET triangulates in X and Y only, so the elevation is attached
						// to the vertex separately to keep it with the point.
						MeshVertexElevationSetter.SetZ(v1, p1.Z);
						Point3d p2 = TriFaceSecondVertexReader.GetPoint2(face);
						TriangleNet.Geometry.Vertex v2 = new TriangleNet.Geometry.Vertex(p2.X, p2.Y);
						MeshVertexElevationSetter.SetZ(v2, p2.Z);
						Point3d p3 = TriFaceThirdVertexReader.GetPoint3(face);
						TriangleNet.Geometry.Vertex v3 = new TriangleNet.Geometry.Vertex(p3.X, p3.Y);
						MeshVertexElevationSetter.SetZ(v3, p3.Z);

						poly.Add(v1);
						poly.Add(v2);
						poly.Add(v3);

						// The three segments follow the triangle's outline v1→v2→v3→v1, so each
						// original face edge becomes a constraint of the triangulation.
						TriangleNet.Geometry.Segment s1 = new TriangleNet.Geometry.Segment(v1, v2);
						TriangleNet.Geometry.Segment s2 = new TriangleNet.Geometry.Segment(v2, v3);
						TriangleNet.Geometry.Segment s3 = new TriangleNet.Geometry.Segment(v3, v1);

						// The boolean is Triangle.NET's insert flag, which controls whether
						// Polygon.Add also places the segment's endpoints in the point list.
						poly.Add(s1, ResourceConstants.ReadInt32(225768) != 0);
						poly.Add(s2, ResourceConstants.ReadInt32(225772) != 0);
						poly.Add(s3, ResourceConstants.ReadInt32(225776) != 0);
					}

					// Both constraint switches come from resource values, with any non-zero value
					// meaning true.
					ConstraintOptions oCon = new ConstraintOptions();
					ConformingDelaunaySetter.SetFlag(oCon, ResourceConstants.ReadInt32(225780) != 0);
					ConvexConstraintSetter.SetFlag(oCon, ResourceConstants.ReadInt32(225784) != 0);
					QualityOptions qOpt = new QualityOptions();
					MeshMinimumAngleSetter.SetValue(qOpt, ResourceConstants.ReadDouble(225788));
					qOpt.SteinerPoints = ResourceConstants.ReadInt32(225796);

					// The mesh is built from the constraint options alone, and it is built before
					// the user is asked for any point.
					IMesh mesh = poly.Triangulate(oCon);

					// Each pick ends the command on any status other than OK, which discards the
					// mesh already built.
					PromptPointOptions pointOpts = new PromptPointOptions(StringTable.ReadInternedString(191572));
					PromptPointResult res1 = ed.GetPoint(pointOpts);
					if (res1.Status != PromptStatus.OK) return;
					Point3d pt1 = res1.Value;

					pointOpts = new PromptPointOptions(StringTable.ReadInternedString(191615));
					PromptPointResult res2 = ed.GetPoint(pointOpts);
					if (res2.Status != PromptStatus.OK) return;
					Point3d pt2 = res2.Value;

					// The picked points become vertices with their Z values attached, matching how
					// the source vertices were built.
					TriangleNet.Geometry.Vertex queryV1 = new TriangleNet.Geometry.Vertex(pt1.X, pt1.Y);
					MeshVertexElevationSetter.SetZ(queryV1, pt1.Z);
					TriangleNet.Geometry.Vertex queryV2 = new TriangleNet.Geometry.Vertex(pt2.X, pt2.Y);
					MeshVertexElevationSetter.SetZ(queryV2, pt2.Z);

					// The swapper receives both picked vertices and returns the mesh that replaces
					// the current one.
					mesh = MeshEdgeSwapper.SwapEdge(mesh, queryV1, queryV2);

					List<global::CYLAVIO.Models.Topography.TriFace> newTriFaces = MeshTriFaceExtractor.ToTriFaces(mesh);
					// When the extracted face list is shorter than the resource-defined minimum,
					// nothing is drawn and no xdata is built.
					if (newTriFaces.Count < ResourceConstants.ReadInt32(225816))
						return;

					// The minimum and maximum elevation are both measured over the new faces only.
					double minZ = TriFaceMinElevationCalculator.GetMinElevation(newTriFaces);
					double maxZ = MaxElevationCalculator.GetMaxElevation(newTriFaces);

					// The buffer entries go in a fixed order: application name, source path,
					// minimum Z, maximum Z, then the TIN type.
					ResultBuffer rb = new ResultBuffer();
					rb.Add(new TypedValue(ResourceConstants.ReadInt32(225820), XdataApps.xDataTinApp));
					rb.Add(new TypedValue(ResourceConstants.ReadInt32(225824), bmpPath));
					// double.ToString uses the current culture, so 12.5 may be written as "12,5"
					// on some systems.
					rb.Add(new TypedValue(ResourceConstants.ReadInt32(225828), minZ.ToString()));
					rb.Add(new TypedValue(ResourceConstants.ReadInt32(225832), maxZ.ToString()));

					int tinTypeCode = ResourceConstants.ReadInt32(225836);
					int tinType = ResourceConstants.ReadInt32(225840);
					rb.Add(new TypedValue(tinTypeCode, tinType.ToString()));

					// The new faces and the filled buffer are handed to the drawer together with a
					// fixed interned name.
					TinFaceSingleClassDrawer.DrawFaces(newTriFaces, StringTable.ReadInternedString(24620), rb);
				}

				/// <summary>
				/// Follows the same flow as CreateConstrainedMesh but starts from the contour TIN
				/// layer, triangulates with quality options and asks for only one point.
				/// </summary>
				public static void CreateQualityMesh()
				{
						Document doc = Application.DocumentManager.MdiActiveDocument;
						Database db = doc.Database;
						Editor ed = doc.Editor;
						
						ObjectId tinLayId = ObjectIdByName.GetId(global::CYLAVIO.Settings.DTMSettings.GeneratedContourTinLayerName);
						if (tinLayId == ObjectId.Null)
								return;

					var info = TinInfoReader.GetTinInfo(tinLayId);
					string bmpPath = info.Item1;
					double gridStep = info.Item2;
					double noDataValue = info.Item3;

					ObjectIdCollection faceIds = TinFaceIdCollector.GetObjectIds(bmpPath);
					List<global::CYLAVIO.Models.Topography.TriFace> sourceFaces = TriFaceListBuilder.GetTriFaces(faceIds, ResourceConstants.ReadDouble(225844));
			
					TriangleNet.Geometry.Polygon poly = new TriangleNet.Geometry.Polygon();
					List<Point3d> sourcePoints = TriFaceVertexCollector.GetPoints(sourceFaces);

					foreach (global::CYLAVIO.Models.Topography.TriFace face in sourceFaces)
					{
						Point3d p1 = TriFaceFirstVertexReader.GetPoint1(face);
						TriangleNet.Geometry.Vertex v1 = new TriangleNet.Geometry.Vertex(p1.X, p1.Y);
						MeshVertexElevationSetter.SetZ(v1, p1.Z);
						Point3d p2 = TriFaceSecondVertexReader.GetPoint2(face);
						TriangleNet.Geometry.Vertex v2 = new TriangleNet.Geometry.Vertex(p2.X, p2.Y);
						MeshVertexElevationSetter.SetZ(v2, p2.Z);
						Point3d p3 = TriFaceThirdVertexReader.GetPoint3(face);
						TriangleNet.Geometry.Vertex v3 = new TriangleNet.Geometry.Vertex(p3.X, p3.Y);
						MeshVertexElevationSetter.SetZ(v3, p3.Z);

						poly.Add(v1);
						poly.Add(v2);
						poly.Add(v3);

						TriangleNet.Geometry.Segment s1 = new TriangleNet.Geometry.Segment(v1, v2);
						TriangleNet.Geometry.Segment s2 = new TriangleNet.Geometry.Segment(v2, v3);
						TriangleNet.Geometry.Segment s3 = new TriangleNet.Geometry.Segment(v3, v1);

						poly.Add(s1, ResourceConstants.ReadInt32(225852) != 0);
						poly.Add(s2, ResourceConstants.ReadInt32(225856) != 0);
						poly.Add(s3, ResourceConstants.ReadInt32(225860) != 0);
					}

					ConstraintOptions oCon = new ConstraintOptions();
					ConformingDelaunaySetter.SetFlag(oCon, ResourceConstants.ReadInt32(225864) != 0);
					ConvexConstraintSetter.SetFlag(oCon, ResourceConstants.ReadInt32(225868) != 0);
					// SegmentSplitting is read from the resource table and controls how far
					// Triangle.NET may split constraint segments.
					oCon.SegmentSplitting = ResourceConstants.ReadInt32(225872);
					QualityOptions qOpt = new QualityOptions();
					qOpt.SteinerPoints = ResourceConstants.ReadInt32(225876);

					// This call passes the quality options as well as the constraints, so the
					// Steiner-point limit applies here.
					IMesh mesh = poly.Triangulate(oCon, qOpt);

					// The prompt text is formed by combining two interned strings, one of them
					// first passed through a formatting helper.
					PromptPointOptions pointOpts = new PromptPointOptions(SingletonHolder11812.CreateString(StringTable.ReadInternedString(23821), SlotHolder076.FormatValue(StringTable.ReadInternedString(33689))));
					PromptPointResult res1 = ed.GetPoint(pointOpts);
					if (res1.Status != PromptStatus.OK) return;
					Point3d pt1 = res1.Value;

					TriangleNet.Geometry.Vertex queryV1 = new TriangleNet.Geometry.Vertex(pt1.X, pt1.Y);
					MeshVertexElevationSetter.SetZ(queryV1, pt1.Z);

					// The cropper receives the single picked vertex and returns the mesh that
					// replaces the current one.
					mesh = MeshVertexCropper.CropMesh(mesh, queryV1);

					List<global::CYLAVIO.Models.Topography.TriFace> newTriFaces = MeshTriFaceExtractor.ToTriFaces(mesh);
					if (newTriFaces.Count < ResourceConstants.ReadInt32(225888))
						return;

					double minZ = TriFaceMinElevationCalculator.GetMinElevation(newTriFaces);
					double maxZ = MaxElevationCalculator.GetMaxElevation(newTriFaces);

					ResultBuffer rb = new ResultBuffer();
					rb.Add(new TypedValue(ResourceConstants.ReadInt32(225892), XdataApps.xDataTinApp));
					rb.Add(new TypedValue(ResourceConstants.ReadInt32(225896), bmpPath));
					rb.Add(new TypedValue(ResourceConstants.ReadInt32(225900), minZ.ToString()));
					rb.Add(new TypedValue(ResourceConstants.ReadInt32(225904), maxZ.ToString()));
					
					int tinTypeCode = ResourceConstants.ReadInt32(225908);
					int tinType = ResourceConstants.ReadInt32(225912);
					rb.Add(new TypedValue(tinTypeCode, tinType.ToString()));

					// Drawing uses the same interned name as the constrained command, with this
					// method's own xdata buffer.
					TinFaceSingleClassDrawer.DrawFaces(newTriFaces, StringTable.ReadInternedString(24620), rb);
				}
		}
}
