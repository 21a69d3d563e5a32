/*
 * Adds a vertex or constraint to an existing TIN and redraws it. BuildTin loads the TIN's faces,
 * feeds each face's corners and edges into a TriangleNet polygon and triangulates it. It then asks
 * the user for a mode by keyword and passes the faces, mesh and polygon to the matching handler,
 * which returns a new mesh. The new triangles become faces, tagged with extended data holding the
 * TIN name and its elevation range, and are drawn on the original layer. ModuleFlag first holds
 * the prompt default, then the chosen keyword's index, which selects the handler.
 */
using System.Collections.Generic;
using System.Linq;
using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using CYLAVIO.Models.Cadaster;
using CYLAVIO.Models.Topography;
using CYLAVIO.Settings;

namespace Singletons
{
    internal partial class TinCommands2
    {
        public static void BuildTin()
        {
            Document document = SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication());
            Editor editor = SingletonHolder1052.GetEditor(document);
            // If the lookup returns the null ObjectId, the command ends before anything is read or
            // drawn.
            ObjectId tinId = ObjectIdByName.Find("");
            if (ObjectIdEqualityChecker.AreEqual(tinId, NullObjectIdFactory.GetNull()))
                return;

            // Item1 of the returned tuple serves as the TIN name, used both to collect the faces
            // and in the extended data written at the end.
            var tinInfo = TinInfoReader.ReadTinInfo(tinId);
            string tinName = tinInfo.Item1;
            string layerName = EntityLayerNameReader.ReadString(tinId);
            ObjectIdCollection faceIds = TinFaceIdCollector.Collect(tinName);
            // The face ids are turned into TriFace objects; the extra argument is a numeric
            // setting read from the resource constants.
            List<TriFace> faces = TriFaceListBuilder.ToTriFaces(faceIds, ResourceConstants.ReadDouble(225516));
            TriangleNet.Geometry.Polygon polygon = TriangleNetPolygonFactory.CreatePolygon();

            // Each face adds its own three new Vertex objects, so a corner shared by three faces
            // is added three times, as separate vertices.
            foreach (TriFace face in faces)
            {
                Point3d point1 = TriFaceFirstVertexReader.GetPoint1(face);
                // The vertex is created from X and Y only, so Z is set afterwards; without it the
                // rebuilt faces would lose their heights.
                TriangleNet.Geometry.Vertex vertex1 = TriangleNetVertexFactory.CreateVertex(Point3dPlanarCoordinateReader.GetX(ref point1), Point3dYReader.GetY(ref point1));
                MeshVertexElevationSetter.SetZ(vertex1, Point3dZReader.GetZ(ref point1));

                Point3d point2 = TriFaceSecondVertexReader.GetPoint2(face);
                TriangleNet.Geometry.Vertex vertex2 = TriangleNetVertexFactory.CreateVertex(Point3dPlanarCoordinateReader.GetX(ref point2), Point3dYReader.GetY(ref point2));
                MeshVertexElevationSetter.SetZ(vertex2, Point3dZReader.GetZ(ref point2));

                Point3d point3 = TriFaceThirdVertexReader.GetPoint3(face);
                TriangleNet.Geometry.Vertex vertex3 = TriangleNetVertexFactory.CreateVertex(Point3dPlanarCoordinateReader.GetX(ref point3), Point3dYReader.GetY(ref point3));
                MeshVertexElevationSetter.SetZ(vertex3, Point3dZReader.GetZ(ref point3));

                MeshPolygonVertexAdder.AddVertex(polygon, vertex1);
                MeshPolygonVertexAdder.AddVertex(polygon, vertex2);
                MeshPolygonVertexAdder.AddVertex(polygon, vertex3);

                // The three segments close the triangle (1→2, 2→3, 3→1) so the original face edges
                // go into the polygon; each segment's flag comes from its own constant.
                TriangleNet.Geometry.Segment segment1 = MeshSegmentFactory.CreateSegment(vertex1, vertex2);
                TriangleNet.Geometry.Segment segment2 = MeshSegmentFactory.CreateSegment(vertex2, vertex3);
                TriangleNet.Geometry.Segment segment3 = MeshSegmentFactory.CreateSegment(vertex3, vertex1);
                PolygonSegmentAdder.AddSegment(polygon, segment1, ResourceConstants.ReadInt32(225524) != 0);
                PolygonSegmentAdder.AddSegment(polygon, segment2, ResourceConstants.ReadInt32(225528) != 0);
                PolygonSegmentAdder.AddSegment(polygon, segment3, ResourceConstants.ReadInt32(225532) != 0);
            }

            // These options shape the base mesh that every handler receives, so changing them
            // changes all four modes.
            TriangleNet.Meshing.ConstraintOptions constraints = MeshConstraintOptionsFactory.CreateConstraintOptions();
            ConformingDelaunaySetter.SetOption(constraints, ResourceConstants.ReadInt32(225536) != 0);
            ConvexConstraintSetter.SetOption(constraints, ResourceConstants.ReadInt32(225540) != 0);
            SegmentSplittingSetter.SetOption(constraints, ResourceConstants.ReadInt32(225544));
            TriangleNet.Meshing.IMesh mesh = TriangleNetPolygonTriangulator.Triangulate(polygon, constraints);

            // Seeds the prompt default before the user chooses.
            ModuleFlag = ResourceConstants.ReadInt32(225548);

            List<string> displayNames = SlotHolder074.CreateList();
            StringListAdder.AddItem(displayNames, StringTable.ReadInternedString(191361));
            StringListAdder.AddItem(displayNames, StringTable.ReadInternedString(191386));
            StringListAdder.AddItem(displayNames, StringTable.ReadInternedString(191413));
            StringListAdder.AddItem(displayNames, StringTable.ReadInternedString(191438));
            // Both lists come from the same four strings in the same order: one gives the display
            // text and the other the keywords. The order must match, because the keyword's index
            // selects the handler.
            displayNames = displayNames.Select(item => Cache.Instance.ExtractSection(item)).ToList();

            List<string> keywords = SlotHolder074.CreateList();
            StringListAdder.AddItem(keywords, StringTable.ReadInternedString(191361));
            StringListAdder.AddItem(keywords, StringTable.ReadInternedString(191386));
            StringListAdder.AddItem(keywords, StringTable.ReadInternedString(191413));
            StringListAdder.AddItem(keywords, StringTable.ReadInternedString(191438));
            keywords = keywords.Select(item => Cache.Instance.ExtractSectionCopy(item)).ToList();

            // The prompt is a prefix, the display names joined by a separator, and a suffix.
            string message = string.Concat(StringTable.ReadInternedString(191488), string.Join(StringTable.ReadInternedString(31329), displayNames), StringTable.ReadInternedString(127666));
            string choice = KeywordChoicePrompter.Prompt(editor, message, keywords, ModuleFlag);
            // A null choice means the prompt was cancelled; the command returns before any
            // drawing.
            if (choice == null)
                return;
            // For example, picking the third keyword gives index 2, which is then compared with
            // the four mode constants below.
            ModuleFlag = KeywordIndexFinder.IndexOf(keywords, choice);

            TriangleNet.Meshing.IMesh result = null;
            // If the index matches none of the four constants, result stays null and nothing is
            // drawn.
            if (ModuleFlag == ResourceConstants.ReadInt32(225556))
            {
                result = InsertPickedPoint(faces, mesh, polygon, tinName);
            }
            else if (ModuleFlag == ResourceConstants.ReadInt32(225560))
            {
                result = AddBoundaryEntityToMesh(faces, mesh, polygon, tinName);
            }
            else if (ModuleFlag == ResourceConstants.ReadInt32(225564))
            {
                result = AddPointToMesh(faces, mesh, polygon, tinName);
            }
            else if (ModuleFlag == ResourceConstants.ReadInt32(225568))
            {
                // In the line mode, the command stops if no TIN edge is picked.
                SP_Line line = TinEdgePicker.SelectLine(tinName);
                if (line == null)
                    return;
                result = InsertLineVertices(faces, mesh, polygon, tinName, line);
            }
            if (result == null)
                return;

            // The elevation range is measured over the rebuilt faces, not the original ones, so
            // the extended data reflects the inserted vertex.
            List<TriFace> newFaces = MeshTriFaceExtractor.ToTriFaces(result);
            double minElevation = TriFaceMinElevationCalculator.Calculate(newFaces);
            double maxElevation = MaxElevationCalculator.Calculate(newFaces);

            // The extended data holds, in order, the TIN application name, the TIN name, the
            // minimum and maximum elevation, and a constant integer stored as a string. Each type
            // code comes from the resource constants.
            ResultBuffer xdata = ResultBufferFactory.CreateResultBuffer();
            ResultBufferValueAdder.Add(xdata, new TypedValue(ResourceConstants.ReadInt32(225572), XdataApps.xDataTinApp));
            ResultBufferValueAdder.Add(xdata, new TypedValue(ResourceConstants.ReadInt32(225576), tinName));
            ResultBufferValueAdder.Add(xdata, new TypedValue(ResourceConstants.ReadInt32(225580), DoubleBoxer.Box(ref minElevation)));
            ResultBufferValueAdder.Add(xdata, new TypedValue(ResourceConstants.ReadInt32(225584), DoubleBoxer.Box(ref maxElevation)));
            int typeCode = ResourceConstants.ReadInt32(225588);
            int value = ResourceConstants.ReadInt32(225592);
            ResultBufferValueAdder.Add(xdata, new TypedValue(typeCode, IntegerToStringConverter.Convert(ref value)));

            // The new faces go on the layer read from the original TIN entity and carry the
            // extended data built above.
            TinFaceSingleClassDrawer.CreateFaces(newFaces, layerName, xdata);
        }

        /// <summary>
        /// Converts the line's end points to vertices, keeping their Z, and passes them to the
        /// segment inserter together with the existing mesh and polygon.
        /// </summary>
        public static TriangleNet.Meshing.IMesh InsertLineVertices(List<TriFace> faces, TriangleNet.Meshing.IMesh mesh,
            TriangleNet.Geometry.Polygon polygon, string tinName, SP_Line line)
        {
            Point3d startPoint = SpLineStartPointReader.GetStartPoint(line);
            TriangleNet.Geometry.Vertex start = TriangleNetVertexFactory.CreateVertex(Point3dPlanarCoordinateReader.GetX(ref startPoint), Point3dYReader.GetY(ref startPoint));
            MeshVertexElevationSetter.SetZ(start, Point3dZReader.GetZ(ref startPoint));

            Point3d endPoint = SpLineEndPointReader.GetEndPoint(line);
            TriangleNet.Geometry.Vertex end = TriangleNetVertexFactory.CreateVertex(Point3dPlanarCoordinateReader.GetX(ref endPoint), Point3dYReader.GetY(ref endPoint));
            MeshVertexElevationSetter.SetZ(end, Point3dZReader.GetZ(ref endPoint));

            mesh = MeshSegmentInserter.InsertSegment(mesh, polygon, start, end);
            return mesh;
        }

        /// <summary>
        /// Prompts for a point, finds the face under it, and offers that face's interpolated height
        /// as the default elevation. It adds the vertex to the shared polygon and triangulates
        /// again without the constraint options set in BuildTin.
        /// </summary>
        public static TriangleNet.Meshing.IMesh InsertPickedPoint(List<TriFace> faces, TriangleNet.Meshing.IMesh mesh, TriangleNet.Geometry.Polygon polygon, string tinName)
        {
            Document document = SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication());
            Editor editor = SingletonHolder1052.GetEditor(document);
            PromptPointOptions options = PromptPointOptionsFactory.CreatePointOptions(SingletonHolder11812.CreateString(StringTable.ReadInternedString(23821),
                SlotHolder076.FormatValue(StringTable.ReadInternedString(33689))));
            PromptPointResult pointResult = EditorPointPrompter.GetPoint(editor, options);
            // When the status comparison matches the configured value, null is returned and
            // BuildTin exits without drawing.
            if (((int)PromptResultStatusReader.GetDoubleStatus(pointResult) == ResourceConstants.ReadInt32(225596) ? 1 : 0) == ResourceConstants.ReadInt32(225600))
                return null;

            Point3d picked = PromptPointValueGetter.GetValue(pointResult);
            Point2d location = new Point2d(Point3dPlanarCoordinateReader.GetX(ref picked), Point3dYReader.GetY(ref picked));
            // A point outside every face yields null, and so no mesh.
            TriFace face = TriFaceAtPointFinder.FindFace(faces, location);
            if (face == null)
                return null;

            // The elevation interpolated from the face at the picked X and Y becomes the suggested
            // value in the elevation prompt.
            double suggestedElevation = TriFaceElevationInterpolator.InterpolateZ(face, location);
            double elevation = DoubleValuePrompter.PromptDouble(SlotHolder076.FormatValue(StringTable.ReadInternedString(159399)), suggestedElevation, ResourceConstants.ReadDouble(225616));
            // An entered value equal to this constant counts as a cancel.
            if (elevation == ResourceConstants.ReadDouble(225624))
                return null;

            // The vertex takes the picked X and Y but the entered elevation, not the picked
            // point's Z.
            TriangleNet.Geometry.Vertex vertex = TriangleNetVertexFactory.CreateVertex(Point3dPlanarCoordinateReader.GetX(ref picked), Point3dYReader.GetY(ref picked));
            MeshVertexElevationSetter.SetZ(vertex, elevation);
            MeshPolygonVertexAdder.AddVertex(polygon, vertex);
            // The whole polygon, now holding the new vertex, is triangulated again, so the
            // returned mesh replaces the one passed in.
            mesh = PolygonTriangulator.Triangulate(polygon);
            return mesh;
        }
    }
}
