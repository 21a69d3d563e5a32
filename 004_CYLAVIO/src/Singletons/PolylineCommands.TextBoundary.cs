/*
 * Adds an editor command that draws a closed polyline around a picked single-line text entity. The
 * command prompts in turn for the text, an offset distance and one of two boundary shapes. It
 * stops without drawing anything whenever a prompt result fails its status test. It then measures
 * a clone of the text with its rotation replaced, so the box lines up with the axes. It builds
 * either an offset rectangle or an eight-vertex outline with arc corners, adds it to model space
 * in one transaction, and rotates it about the text's position by the text's original angle.
 */
using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.Runtime;

namespace Singletons
{
    partial class PolylineCommands
    {
        /// <summary>
        /// Registers CreateTextBoundary as a command in the CYLAVIO group. The Modal flag means it
        /// cannot be started transparently inside another running command.
        /// </summary>
        [Teigha.Runtime.CommandMethod("CYLAVIO", "BTEXT_SP", null,
            Teigha.Runtime.CommandFlags.Modal,
            null,
            "https://help.docs.example/cylavio/docs/spcadhelp/geometry/btext/",
            "Import Raster Image")]
        public static void CreateTextBoundary()
        {
            // The document, database and editor are resolved once here. Every later prompt and
            // transaction call uses them.
            Document doc = SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication());
            Database db = DocumentDatabaseGetter.GetDatabase(doc);
            Editor ed = SingletonHolder1052.GetEditor(doc);
            // The validation result is turned into 0 or 1 and compared with a stored value. On a
            // match the editor shows a message and the command ends before any prompt.
            if ((SingletonHolder07814.Validate(CYLAVIO.EntryPoint.LicenseKey) ? 1 : 0) == ResourceConstants.ReadInt32(217784))
            {
                Holder020.WriteMessage(ed, SingletonHolder11812.CreateString(StringTable.ReadInternedString(23821), SlotHolder076.FormatValue(StringTable.ReadInternedString(23907))));
                return;
            }
            // The identifier read from the database is compared with a stored value. A match is
            // reported as an error and ends the command before the user is asked anything.
            long drawingId = SlotHolder114.GetEntityId(db);
            if (drawingId == ResourceConstants.ReadInt32(217788))
            {
                SlotHolder046.ReportError(SlotHolder076.FormatValue(StringTable.ReadInternedString(159045)));
                return;
            }
            PromptEntityOptions entityOptions = EntityPromptOptionsFactory.CreateEntityOptions(SingletonHolder11812.CreateString(StringTable.ReadInternedString(23821), SlotHolder076.FormatValue(StringTable.ReadInternedString(186130))));
            PromptMessageSetter.SetRejectMessage(entityOptions, SingletonHolder11812.CreateString(StringTable.ReadInternedString(23821), SlotHolder076.FormatValue(StringTable.ReadInternedString(186151))));
            // The pick accepts only DBText objects, so the later cast to DBText when the object is
            // opened is expected to succeed.
            AllowedEntityClassAdder.AddAllowedClass(entityOptions, RuntimeTypeResolver.GetTypeFromHandle(typeof(DBText).TypeHandle), ResourceConstants.ReadInt32(217792) != 0);
            EntityPromptAllowNoneSetter.SetAllowNone(entityOptions, ResourceConstants.ReadInt32(217796) != 0);
            EntityPromptOptionSetter.SetAllowLocked(entityOptions, ResourceConstants.ReadInt32(217800) != 0);
            PromptEntityResult entityResult = EditorEntityPrompter.GetEntity(ed, entityOptions);
            // Each prompt result is tested the same way. Its status is compared with one stored
            // value, and the 0 or 1 outcome with another. On a match the command returns before
            // any transaction starts, so the drawing is unchanged.
            if (((int)PromptResultStatusReader.GetDoubleStatus(entityResult) == ResourceConstants.ReadInt32(217804) ? 1 : 0) == ResourceConstants.ReadInt32(217808)) return;
            ObjectId textId = PickedEntityIdGetter.GetObjectId(entityResult);

            // One distance serves both shapes. The rectangle is offset by its negation, and the
            // other outline steps out by it at each corner. Whether negative or zero input is
            // allowed, and the default, come from stored values.
            PromptDoubleOptions offsetOptions = PromptDoubleOptionsFactory.CreateDoubleOptions(SingletonHolder11812.CreateString(StringTable.ReadInternedString(23821), SlotHolder076.FormatValue(StringTable.ReadInternedString(186174))));
            NegativeInputAllowanceSetter.SetAllowNegative(offsetOptions, ResourceConstants.ReadInt32(217812) != 0);
            ZeroInputAllowanceSetter.SetAllowZero(offsetOptions, ResourceConstants.ReadInt32(217816) != 0);
            PromptDoubleDefaultSetter.SetDefaultValue(offsetOptions, ResourceConstants.ReadDouble(217820));
            PromptDoubleResult offsetResult = EditorDoublePrompter.GetDouble(ed, offsetOptions);
            if (((int)PromptResultStatusReader.GetDoubleStatus(offsetResult) == ResourceConstants.ReadInt32(217828) ? 1 : 0) == ResourceConstants.ReadInt32(217832)) return;
            double offset = PromptDoubleValueGetter.GetDoubleValue(offsetResult);

            PromptKeywordOptions shapeOptions = KeywordPromptOptionsFactory.CreateKeywordOptions(SingletonHolder11812.CreateString(StringTable.ReadInternedString(23821), SlotHolder076.FormatValue(StringTable.ReadInternedString(186195))));
            PromptKeywordAdder.AddKeyword(PromptKeywordsGetter.GetKeywordCollection(shapeOptions), StringTable.ReadInternedString(186216));
            PromptKeywordAdder.AddKeyword(PromptKeywordsGetter.GetKeywordCollection(shapeOptions), StringTable.ReadInternedString(186223));
            KeywordPromptAllowNoneSetter.SetAllowNone(shapeOptions, ResourceConstants.ReadInt32(217836) != 0);
            KeywordArbitraryInputSetter.SetAllowArbitraryInput(shapeOptions, ResourceConstants.ReadInt32(217840) != 0);
            // The second keyword is also the default, and it selects the rectangle branch below.
            DefaultKeywordSetter.SetDefault(PromptKeywordsGetter.GetKeywordCollection(shapeOptions), StringTable.ReadInternedString(186223));
            PromptResult shapeResult = EditorKeywordPrompter.GetKeywords(ed, shapeOptions);
            if (((int)PromptResultStatusReader.GetDoubleStatus(shapeResult) == ResourceConstants.ReadInt32(217844) ? 1 : 0) == ResourceConstants.ReadInt32(217848)) return;
            string shape = PromptStringResultGetter.GetStringResult(shapeResult);
            // An empty keyword result falls back to the collection's default, so the shape
            // comparisons below still see one of the two keywords.
            if (TextEqualityTester.AreEqual(PromptStringResultGetter.GetStringResult(shapeResult), ""))
            {
                shape = DefaultKeywordReader.GetDefault(PromptKeywordsGetter.GetKeywordCollection(shapeOptions));
            }

            // Disposal in the finally block runs even when an exception skips Commit, and an
            // uncommitted transaction's changes are then discarded.
            Transaction tr = TransactionStarter.StartTransaction(TransactionManagerAccess.GetTransactionManager(db));
            try
            {
                DBText dbtext = TransactionObjectOpener.GetObject(tr, textId, (OpenMode)ResourceConstants.ReadInt32(217852)) as DBText;
                // The picked text is cloned and the clone's rotation is replaced. Its extents then
                // give the text's box in an unrotated frame, and the picked entity itself stays
                // untouched. The clone is never added to the database.
                DBText textCopy = DbObjectCloner.Clone(dbtext) as DBText;
                // The original angle is saved for the final transform at the end of the method.
                double rotation = DbTextRotationReader.GetRotation(textCopy);
                TextRotationSetter.SetRotation(textCopy, ResourceConstants.ReadDouble(217856));
                Extents3d extents = EntityExtentsReader.GetGeometricExtents(textCopy);
                Polyline boundary;
                Point2d lowerLeft = default(Point2d);
                Point2d upperRight = default(Point2d);

                // Only X and Y of the extents' min and max points are kept, because the boundary
                // is a 2D polyline.
                Point3d corner = ExtentsMinPointReader.GetMinPoint(ref extents);
                double minX = Point3dPlanarCoordinateReader.GetX(ref corner);
                corner = ExtentsMinPointReader.GetMinPoint(ref extents);
                Point2dAssigner.Initialize(ref lowerLeft, minX, Point3dYReader.GetY(ref corner));
                corner = ExtentsMaxPointReader.GetMaxPoint(ref extents);
                double maxX = Point3dPlanarCoordinateReader.GetX(ref corner);
                corner = ExtentsMaxPointReader.GetMaxPoint(ref extents);
                Point2dAssigner.Initialize(ref upperRight, maxX, Point3dYReader.GetY(ref corner));
                boundary = EmptyPolylineFactory.CreatePolyline();
                // Corners go in the order lower left, upper left, upper right, lower right, and
                // the outline is closed. Its offset curves at distance -offset are then computed,
                // and one element of that collection replaces the rectangle as the boundary.
                if (TextEqualityTester.AreEqual(shape, StringTable.ReadInternedString(186223)))
                {
                    PolylineVertexAtIndexAdder.AddVertexAt(boundary, ResourceConstants.ReadInt32(217864), lowerLeft, ResourceConstants.ReadDouble(217868), ResourceConstants.ReadDouble(217876), ResourceConstants.ReadDouble(217884));
                    PolylineVertexAtIndexAdder.AddVertexAt(boundary, ResourceConstants.ReadInt32(217892), new Point2d(Point2dCoordinateReader.GetX(ref lowerLeft), Point2dXYAccessor.GetY(ref upperRight)), ResourceConstants.ReadDouble(217896), ResourceConstants.ReadDouble(217904), ResourceConstants.ReadDouble(217912));
                    PolylineVertexAtIndexAdder.AddVertexAt(boundary, ResourceConstants.ReadInt32(217920), upperRight, ResourceConstants.ReadDouble(217924), ResourceConstants.ReadDouble(217932), ResourceConstants.ReadDouble(217940));
                    PolylineVertexAtIndexAdder.AddVertexAt(boundary, ResourceConstants.ReadInt32(217948), new Point2d(Point2dCoordinateReader.GetX(ref upperRight), Point2dXYAccessor.GetY(ref lowerLeft)), ResourceConstants.ReadDouble(217952), ResourceConstants.ReadDouble(217960), ResourceConstants.ReadDouble(217968));
                    PolylineClosureLinetypeSetter.SetClosed(boundary, ResourceConstants.ReadInt32(217976) != 0);
                    DBObjectCollection offsetCurves = CurveOffsetBuilder.GetOffsetCurves(boundary, -offset);
                    boundary = DbObjectCollectionIndexer.GetItem(offsetCurves, ResourceConstants.ReadInt32(217980)) as Polyline;
                }
                else if (TextEqualityTester.AreEqual(shape, StringTable.ReadInternedString(186216)))
                {
                    // For text extents from (0,0) to (10,2), width is 10 and height is 2. These
                    // are the straight-side lengths, while each corner step adds the offset in
                    // both X and Y.
                    double width = Point2dCoordinateReader.GetX(ref upperRight) - Point2dCoordinateReader.GetX(ref lowerLeft);
                    double height = Point2dXYAccessor.GetY(ref upperRight) - Point2dXYAccessor.GetY(ref lowerLeft);
                    // A bulge is the tangent of a quarter of an arc's included angle. This single
                    // value sets the curvature of all four corner arcs.
                    double bulge = System.Math.Tan(ResourceConstants.ReadDouble(217984));
                    // The first vertex starts the offset distance below the lower-left corner.
                    // Every later vertex is one relative step from the previous one.
                    Point2d vertex = Point2dVectorAdder.Add(lowerLeft, new Vector2d(ResourceConstants.ReadDouble(217992), -offset));
                    PolylineVertexAtIndexAdder.AddVertexAt(boundary, ResourceConstants.ReadInt32(218000), vertex, ResourceConstants.ReadDouble(218004), ResourceConstants.ReadDouble(218012), ResourceConstants.ReadDouble(218020));
                    vertex = Point2dVectorAdder.Add(vertex, new Vector2d(width, ResourceConstants.ReadDouble(218028)));
                    // A bulge belongs to the vertex that starts a segment. Here it makes the next
                    // segment an arc around the lower-right corner, the step of (offset, offset).
                    PolylineVertexAtIndexAdder.AddVertexAt(boundary, ResourceConstants.ReadInt32(218036), vertex, bulge, ResourceConstants.ReadDouble(218040), ResourceConstants.ReadDouble(218048));
                    vertex = Point2dVectorAdder.Add(vertex, new Vector2d(offset, offset));
                    PolylineVertexAtIndexAdder.AddVertexAt(boundary, ResourceConstants.ReadInt32(218056), vertex, ResourceConstants.ReadDouble(218060), ResourceConstants.ReadDouble(218068), ResourceConstants.ReadDouble(218076));
                    vertex = Point2dVectorAdder.Add(vertex, new Vector2d(ResourceConstants.ReadDouble(218084), height));
                    // This bulge curves the (-offset, offset) step around the upper-right corner.
                    PolylineVertexAtIndexAdder.AddVertexAt(boundary, ResourceConstants.ReadInt32(218092), vertex, bulge, ResourceConstants.ReadDouble(218096), ResourceConstants.ReadDouble(218104));
                    vertex = Point2dVectorAdder.Add(vertex, new Vector2d(-offset, offset));
                    PolylineVertexAtIndexAdder.AddVertexAt(boundary, ResourceConstants.ReadInt32(218112), vertex, ResourceConstants.ReadDouble(218116), ResourceConstants.ReadDouble(218124), ResourceConstants.ReadDouble(218132));
                    vertex = Point2dVectorAdder.Add(vertex, new Vector2d(-width, ResourceConstants.ReadDouble(218140)));
                    // This bulge curves the (-offset, -offset) step around the upper-left corner.
                    PolylineVertexAtIndexAdder.AddVertexAt(boundary, ResourceConstants.ReadInt32(218148), vertex, bulge, ResourceConstants.ReadDouble(218152), ResourceConstants.ReadDouble(218160));
                    vertex = Point2dVectorAdder.Add(vertex, new Vector2d(-offset, -offset));
                    PolylineVertexAtIndexAdder.AddVertexAt(boundary, ResourceConstants.ReadInt32(218168), vertex, ResourceConstants.ReadDouble(218172), ResourceConstants.ReadDouble(218180), ResourceConstants.ReadDouble(218188));
                    vertex = Point2dVectorAdder.Add(vertex, new Vector2d(ResourceConstants.ReadDouble(218196), -height));
                    // This vertex's bulge applies to the closing segment back to the first vertex,
                    // which forms the lower-left corner arc.
                    PolylineVertexAtIndexAdder.AddVertexAt(boundary, ResourceConstants.ReadInt32(218204), vertex, bulge, ResourceConstants.ReadDouble(218208), ResourceConstants.ReadDouble(218216));
                    // Closing supplies that last segment. Without it the outline would end at the
                    // left side with no lower-left arc.
                    PolylineClosureLinetypeSetter.SetClosed(boundary, ResourceConstants.ReadInt32(218224) != 0);
                }
                // The block table and model-space record are opened through the same transaction,
                // so their changes commit or are discarded together with the boundary.
                BlockTable blockTable = TransactionObjectOpener.GetObject(tr, BlockTableIdGetter.GetBlockTableId(db), (OpenMode)ResourceConstants.ReadInt32(218228)) as BlockTable;
                BlockTableRecord modelSpace = TransactionObjectOpener.GetObject(tr, SymbolTableRecordIdGetter.GetBlockRecordId(blockTable, BlockTableRecord.ModelSpace), (OpenMode)ResourceConstants.ReadInt32(218232)) as BlockTableRecord;
                // The boundary is appended to model space and registered with the transaction, so
                // it is written to the drawing when the transaction commits.
                BlockRecordEntityAppender.AppendEntity(modelSpace, boundary); EntityAdder.AddToTransaction(tr, boundary, ResourceConstants.ReadInt32(218236) != 0);
                DbObjectModificationAccess.RecordGraphicsModified(boundary);
                // The box was measured in the clone's replaced-rotation frame. Rotating it by the
                // saved angle about the Z axis, around the original text's position, lines it up
                // with the text as drawn.
                EntityMatrixTransformer.TransformBy(boundary, RotationMatrixFactory.CreateRotation(rotation, ZAxisVectorGetter.GetZAxis(), DbTextPositionGetter.GetPosition(dbtext)));
                // Commit comes last, so the appended and rotated boundary is kept only when every
                // earlier step has succeeded.
                TransactionCommitter.Commit(tr);
            }
            finally { if (tr != null) ResourceDisposeInvoker.Dispose2(tr); }
        }
    }
}
