/*
 * Edits and queries a TIN surface stored as drawing faces tied together by a handle kept in xdata.
 * InsertElevationPoint feeds the faces' corners and edges into a Triangle.NET polygon and asks for
 * a point. It takes that point's height from the face under it, adds it as a vertex, triangulates
 * again and draws the new faces with fresh xdata. ReportSurfaceHeight passes a license check and a
 * database check, then applies face xdata for a picked TIN. InsertPointsIntoTin keeps asking for
 * points and splits the face containing each one, and also the neighbour when the point is on an
 * edge. ListSurfaceFaces checks the lock on the faces' layer before collecting them.
 */
using System.Collections.Generic;
using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using CYLAVIO.Models.Topography;
using CYLAVIO.Settings;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using TriangleNet.Geometry;
using TriangleNet.Meshing;
using Vertex = TriangleNet.Geometry.Vertex;

namespace Singletons
{
    internal partial class TinCommands2
    {
        public static void InsertElevationPoint()
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            Editor ed = doc.Editor;

            // A null id means nothing was picked, and the command ends without changing anything.
            ObjectId eId = ObjectIdByName.Select("");
            if (eId == ObjectId.Null) return;

            (string tinHandle, double scale, double rotation) = TinInfoReader.ReadTinXData(eId);

            // The handle read from the picked entity's xdata selects the face set, and a
            // resource-constant double is passed to the face reader.
            ObjectIdCollection triangles = TinFaceIdCollector.GetTinFaceIds(tinHandle);
            List<TriFace> triFaces = TriFaceListBuilder.ReadTriFaces(triangles, ResourceConstants.ReadDouble(225916));

            // The corners and edges of each face are added for every face that uses them, so a
            // corner shared by several faces is added once per face.
            Polygon ppl2 = new Polygon();

            List<Point3d> triVertices = TriFaceVertexCollector.CollectVertices(triFaces);

            foreach (TriFace triFace in triFaces)
            {
                // Triangle.NET vertices are planar, so the Z value is attached through the
                // elevation setter and travels with the vertex instead of the triangulation
                // coordinates.
                var ev1 = new Vertex(TriFaceFirstVertexReader.GetPoint1(triFace).X, TriFaceFirstVertexReader.GetPoint1(triFace).Y);
                MeshVertexElevationSetter.SetElevation(ev1, TriFaceFirstVertexReader.GetPoint1(triFace).Z);

                var ev2 = new Vertex(TriFaceSecondVertexReader.GetPoint2(triFace).X, TriFaceSecondVertexReader.GetPoint2(triFace).Y);
                MeshVertexElevationSetter.SetElevation(ev2, TriFaceSecondVertexReader.GetPoint2(triFace).Z);

                var ev3 = new Vertex(TriFaceThirdVertexReader.GetPoint3(triFace).X, TriFaceThirdVertexReader.GetPoint3(triFace).Y);
                MeshVertexElevationSetter.SetElevation(ev3, TriFaceThirdVertexReader.GetPoint3(triFace).Z);

                ppl2.Add(ev1);
                ppl2.Add(ev2);
                ppl2.Add(ev3);

                var ed1 = new Segment(ev1, ev2);
                var ed2 = new Segment(ev2, ev3);
                var ed3 = new Segment(ev3, ev1);

                // Each edge's boundary flag comes from its own resource constant.
                ppl2.Add(ed1, ResourceConstants.ReadInt32(225924) != 0);
                ppl2.Add(ed2, ResourceConstants.ReadInt32(225928) != 0);
                ppl2.Add(ed3, ResourceConstants.ReadInt32(225932) != 0);
            }

            // All three constraint settings come from resource constants, and the QualityOptions
            // below are used with no properties set.
            ConstraintOptions options = new ConstraintOptions();

            options.ConformingDelaunay = ResourceConstants.ReadInt32(225936) != 0;
            options.Convex = ResourceConstants.ReadInt32(225940) != 0;
            options.SegmentSplitting = ResourceConstants.ReadInt32(225944);

            QualityOptions oq2 = new QualityOptions();

            IMesh triMesh2 = ppl2.Triangulate(options, oq2);
            var pp2 = new PromptPointOptions(StringTable.ReadInternedString(191660));

            PromptPointResult pr2 = ed.GetPoint(pp2);

            // The picked point is used only when this status test passes; otherwise the command
            // ends and nothing is drawn.
            if (((int)pr2.Status == ResourceConstants.ReadInt32(225948) ? 1 : 0) != ResourceConstants.ReadInt32(225952))
            {
                var p = pr2.Value;

                // The face is searched for in the original face list, not in the new mesh, so the
                // inserted height comes from the existing surface.
                TriFace ft = TriFaceAtPointFinder.FindFaceAt(triFaces, new Point2d(p.X, p.Y));

                double x = TriFaceElevationInterpolator.GetElevationAt(ft, new Point2d(p.X, p.Y));

                var v2 = new Vertex(p.X, p.Y);

                MeshVertexElevationSetter.SetElevation(v2, x);

                ppl2.Add(v2);

                // The whole polygon is triangulated again with the extra vertex, so every face is
                // recomputed, not only those around the point.
                triMesh2 = ppl2.Triangulate(options, oq2);
                List<TriFace> triFaces2 = MeshTriFaceExtractor.ToTriFaces(triMesh2);
                // Despite their names, scale and rotation receive the minimum and maximum
                // elevation results over the new faces, and these are written into the xdata
                // below.
                scale = TriFaceMinElevationCalculator.Calculate(triFaces2);
                rotation = MaxElevationCalculator.Calculate(triFaces2);

                // The xdata holds the TIN app name, the original handle, the two elevation values
                // and a constant integer, and each type code comes from a resource constant.
                ResultBuffer rb = new ResultBuffer();
                rb.Add(new TypedValue(ResourceConstants.ReadInt32(225956), XdataApps.xDataTinApp));
                rb.Add(new TypedValue(ResourceConstants.ReadInt32(225960), tinHandle));
                rb.Add(new TypedValue(ResourceConstants.ReadInt32(225964), scale));
                rb.Add(new TypedValue(ResourceConstants.ReadInt32(225968), rotation));
                rb.Add(new TypedValue(ResourceConstants.ReadInt32(225972), ResourceConstants.ReadInt32(225976)));
                ResultBuffer walk = rb;

                // The new faces are drawn with this buffer attached; nothing here erases the old
                // faces.
                TinFaceSingleClassDrawer.DrawFaces(triFaces2, StringTable.ReadInternedString(24620), walk);
            }
        }

        public static void ReportSurfaceHeight()
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            Editor ed = doc.Editor;

            // The license check comes first; when it fails, only a message is written.
            if ((SingletonHolder07814.Check(CYLAVIO.EntryPoint.LicenseKey) ? 1 : 0) == ResourceConstants.ReadInt32(225980))
            {
                ed.WriteMessage(SingletonHolder11812.CreateString(StringTable.ReadInternedString(23821), SlotHolder076.FormatValue(StringTable.ReadInternedString(23907))));
            }
            else
            {
                // When the value read from the database equals the constant, an error is reported
                // and no selection is requested.
                long SuccessCollector = SlotHolder114.GetEntityId(db);
                if (SuccessCollector == ResourceConstants.ReadInt32(225984))
                {
                    SlotHolder046.ReportError(SlotHolder076.FormatValue(StringTable.ReadInternedString(159045)));
                }
                else
                {
                    // The app is registered before ApplyTinFaceXData runs, so xdata can be stored
                    // under that app name.
                    RegAppEnsurer.RegisterApp(XdataApps.xdataXLSECapp);

                    ObjectId eId = ObjectIdByName.Select("");
                    if (eId == ObjectId.Null) return;

                    (string tin, double sc, double rot) = TinInfoReader.ReadTinXData(eId);

                    string tinHandle = tin;

                    // Face xdata is applied to the faces carrying the picked TIN's handle, with a
                    // resource-constant double as the second argument.
                    ApplyTinFaceXData(tinHandle, ResourceConstants.ReadDouble(225988));
                }
            }
        }

        public static void InsertPointsIntoTin()
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            Editor ed = doc.Editor;

            ObjectId eId = ObjectIdByName.Select("");
            if (eId == ObjectId.Null) return;

            // The handle keeps this initial value when the entity has no TIN xdata or when the
            // split gives too few parts.
            string tinHandle = "";

            ResultBuffer rb = XdataReader.Read(eId, XdataApps.xDataTinApp);

            if (rb != null)
            {
                TypedValue[] tvsxd = rb.AsArray();

                // One xdata entry is split on a single separator character and one part is kept as
                // the handle; the entry index, the separator, the minimum part count and the part
                // index all come from resource constants.
                string handleValue = tvsxd[ResourceConstants.ReadInt32(225996)].Value.ToString();
                char[] separators = new char[ResourceConstants.ReadInt32(226000)];
                separators[ResourceConstants.ReadInt32(226004)] = (char)ResourceConstants.ReadInt32(226008);
                string[] parts = handleValue.Split(separators);
                if (parts.Length > ResourceConstants.ReadInt32(226012))
                {
                    tinHandle = parts[ResourceConstants.ReadInt32(226016)].ToString();
                }
            }

            ObjectIdCollection triangles = TinFaceIdCollector.GetTinFaceIds(tinHandle);

            List<TriFace> triFaces = TinFaceListReader.ReadTriFaces(triangles);

            bool inProcess = ResourceConstants.ReadInt32(226020) != 0;

            // As a do-while loop it asks for at least one point, and it is left through the break
            // when the status test matches.
            do
            {
                var ppo = new PromptPointOptions(StringTable.ReadInternedString(191660));

                PromptPointResult pr2 = ed.GetPoint(ppo);

                if (((int)pr2.Status == ResourceConstants.ReadInt32(226024) ? 1 : 0) == ResourceConstants.ReadInt32(226028))
                {
                    inProcess = ResourceConstants.ReadInt32(226032) != 0;
                    break;
                }

                Point3d p = pr2.Value;

                TriFace ft = TriFaceAtPointFinder.FindFaceAt(triFaces, new Point2d(p.X, p.Y));

                // The face's own xdata string is assigned as its indices before the vertex matcher
                // and the neighbour readers are called on it.
                ResultBuffer faceXdata = XdataReader.Read(TriFaceIdReader.GetObjectId(ft), XdataApps.xDataTinApp);
                TypedValue[] faceValues = faceXdata.AsArray();
                string faceValue = faceValues[ResourceConstants.ReadInt32(226036)].Value.ToString();
                TriFaceIndicesSetter.Assign(ft, faceValue);

                // A pick on one of the face's existing corners changes nothing, and the loop goes
                // on while inProcess stays true.
                if (!TriFaceVertexMatcher.Matches(ft, p))
                {
                    TriFace neighbour = new TriFace();

                    // For a point on an edge, both the face and the neighbour sharing that edge
                    // are rebuilt around the same new point.
                    if (TriFaceEdgeContactChecker.Touches(ft, p))
                    {
                        TriFace neighbour1 = TriFaceNeighborFinder.FindFace(triFaces, TriFaceFirstNeighborReader.GetNeighbor1(ft));
                        TriFace neighbour2 = TriFaceNeighborFinder.FindFace(triFaces, TriFaceNeighbor2Reader.GetNeighbor2(ft));
                        TriFace neighbour3 = TriFaceNeighborFinder.FindFace(triFaces, TriFaceThirdNeighborGetter.GetNeighbor3(ft));
                        List<TriFace> newFaces = new List<TriFace>();

                        (Point3d a1, Point3d a2, Point3d a3) = TriFaceSplitEdgeFinder.SplitPoints(ft, p);

                        bool onFirst = TriFaceEdgeContactChecker.Touches(neighbour1, p);
                        bool onSecond = TriFaceEdgeContactChecker.Touches(neighbour2, p);
                        bool onThird = TriFaceEdgeContactChecker.Touches(neighbour3, p);
                        // If more than one neighbour touches the point, the last one checked wins:
                        // third over second over first; if none touches it (a boundary edge), only
                        // the face itself is split.
                        if (onFirst) neighbour = neighbour1;
                        if (onSecond) neighbour = neighbour2;
                        if (onThird) neighbour = neighbour3;

                        // The height is interpolated from ft alone, and the same 3D point is used
                        // for the neighbour, so both rebuilt sides meet at one elevation.
                        double elev = TriFaceElevationInterpolator.GetElevationAt(ft, new Point2d(p.X, p.Y));
                        p = new Point3d(p.X, p.Y, elev);
                        newFaces.Add(InstanceHolder0792.Build(ft, p, a1, a2, a3));

                        if (onFirst || onSecond || onThird)
                        {
                            (Point3d b1, Point3d b2, Point3d b3) = TriFaceSplitEdgeFinder.SplitPoints(neighbour, p);
                            newFaces.Add(InstanceHolder0792.Build(neighbour, p, b1, b2, b3));
                        }

                        // rb here is the picked entity's TIN xdata read before the loop, passed
                        // with the original face id and its replacement faces.
                        CollectFaceTriangles(rb, TriFaceIdReader.GetObjectId(ft), newFaces);
                    }
                    else
                    {
                        // For an interior point, the height is interpolated from the face and the
                        // face is rebuilt around the resulting 3D point.
                        double elev = TriFaceElevationInterpolator.GetElevationAt(ft, new Point2d(p.X, p.Y));
                        CollectFacesAtPoint(rb, TriFaceIdReader.GetObjectId(ft), new Point3d(p.X, p.Y, elev));
                    }
                }
            }
            while (inProcess);
        }

        public static void ProcessSurfaceName(string tinHandle)
        {
        }

        public static void ListSurfaceFaces(string tinHandle)
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;

            ObjectIdCollection triangles = TinFaceIdCollector.GetTinFaceIds(tinHandle);

            // Returning on an empty collection keeps the first-element lookup below in range.
            if (triangles.Count == ResourceConstants.ReadInt32(226132)) return;

            // The layer of the first face stands for the whole set, so only that layer's lock
            // state is checked.
            string TagType = EntityLayerNameReader.GetLayerOf(triangles[ResourceConstants.ReadInt32(226136)]);

            if (LayerLockChecker.Check(doc, TagType))
            {
                SlotHolder046.ReportError(StringTable.ReadInternedString(191691));
            }
            else
            {
                List<Face> allFaces = ObjectIdFaceCollector.CollectFaces(triangles);
            }
        }
    }
}
