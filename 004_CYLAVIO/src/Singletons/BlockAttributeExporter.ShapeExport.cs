/*
 * Writes selected drawing geometry to a shapefile, with an attribute table and a projection.
 * ExportShapes opens the working database and a progress window, then opens the shapefile using
 * the path and shape type read from the model. It defines the columns, and inside one transaction
 * it writes records in whichever of three shape-type branches matches the model. Block references,
 * texts and picked points feed the first branch. Polylines and 3D polylines filtered by their
 * closed flag, plus converted lines, arcs and splines, feed the second; closed polylines and 3D
 * polylines, plus converted circles, ellipses and hatch outlines, feed the third. Each record is
 * built by appending vertices and setting field values on the shapefile, then written with one
 * call, while a running done counter against the selection count drives progress; after the
 * commit, a projection text rescaled to the chosen unit is written.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CYLAVIO;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{

    internal partial class BlockAttributeExporter

    {
        /// <summary>
        /// Columns are defined in a fixed order: the caller's fields first, then the optional
        /// block-name, scale and rotation columns, then one column per distinct attribute tag.
        /// Every column definition comes before the definitions are written, and every record write
        /// comes after. A cancel from the progress window returns from inside the transaction, so
        /// the transaction is disposed without being committed and no projection is written. The
        /// using blocks still dispose the shapefile and the progress window on that path.
        /// </summary>
        public static void ExportShapes(List<CYLAVIO.Models.SHP.shpField> fields, ShapeExportModel model)
        {
            // The database is used only to reach its transaction manager for the single
            // transaction below.
            Database database = WorkingDatabaseGetter.GetDatabase();
            // The using block disposes the progress window on every exit, including the early
            // returns on cancel, which skip the explicit close at the end.
            using (ProgressWindowService progress = ProgressWindowServiceFactory.CreateProgressWindow())
            {
                // The title is read once and reused as the window message, inside every status
                // text and in every status-bar report.
                string title = StringTable.ReadInternedString(136379);
                ProgressMessageSetter.SetMessage(progress, title);
                using (CYLAVIO.Models.ArcShapeFile.ShapeFile shapeFile = ShapeFileFactory.CreateShapeFile())
                {
                    // The file is opened before any column is added, because each AddField call
                    // works on the field list of this opened shapefile.
                    ShapeFileOpener.Open(shapeFile, ShapeExportFilePathReader.GetFilePath(model), ShapeExportTypeReader.GetShapeType(model));
                    // One column per caller field, named and typed from that field. Duplicate
                    // names in the list are passed through unchanged.
                    foreach (CYLAVIO.Models.SHP.shpField field in fields)
                    {
                        ShapeFieldAdder.AddField(ShapeFileFieldsGetter.GetFields(shapeFile), ShpFieldNameGetter.GetName(field), ShapeFieldTypeGetter.GetFieldType(field));
                    }
                    // This selection count is the denominator of every progress ratio. Both
                    // operands are cast to double before dividing, so a zero total gives infinity
                    // or NaN rather than a DivideByZeroException.
                    int total = SelectionSetCounter.GetCount(ShapeExportSelectionGetter.GetSelection(model));
                    // The done counter starts at a resource constant and grows as records are
                    // written. Most loops advance it once per record; the closed 3D polygon loop
                    // advances it once after the loop.
                    int done = ResourceConstants.ReadInt32(91588);
                    List<BlockReference> blocks = BlockReferenceListFactory.CreateBlockList();
                    // Only the object ids collected here are opened in the first pass. Texts and
                    // points are gathered from the same selection later, in the first shape-type
                    // branch.
                    ObjectIdCollection ids = SelectedBlockIdCollector.GetObjectIds(ShapeExportSelectionGetter.GetSelection(model));
                    // One transaction covers every object read in all three branches. It is
                    // committed only when the method reaches the end without a cancel.
                    using (Transaction transaction = TransactionStarter.StartTransaction(TransactionManagerAccess.GetTransactionManager(database)))
                    {
                        foreach (ObjectId id in ids)
                        {
                            // Cancellation is checked before each id is opened, so a long
                            // selection can be abandoned partway through collection.
                            if (ProgressCancellationChecker.IsCancelled(progress)) return;
                            // The as cast gives null for any object that is not a block reference.
                            // Such objects are dropped by the null test on the next line, so the
                            // blocks list holds only block references.
                            BlockReference blockReference = TransactionObjectOpener.GetObject(transaction, id, (OpenMode)ResourceConstants.ReadInt32(91592)) as BlockReference;
                            if (NullChecker.AreNotEqual(blockReference, null)) BlockReferenceListAdder.Add(blocks, blockReference);
                        }

                        // The optional block columns and the attribute columns are defined only
                        // when the block count exceeds this constant. The block loop later sets
                        // values by the same column names whenever its options are checked,
                        // whether or not these definitions ran.
                        if (BlockReferenceListCounter.GetCount(blocks) > ResourceConstants.ReadInt32(91596))
                        {
                            // One representative per block name: references are grouped by the
                            // name from DelegateCache, and the FirstBlock result of each group is
                            // kept. For example, three references named by two block names give
                            // two entries in distinctBlocks.
                            List<BlockReference> distinctBlocks = blocks
                                .GroupBy(reference => DelegateCache.Instance.GetBlockName(reference))
                                .Select(group => DelegateCache.Instance.FirstBlock(group))
                                .ToList();
                            // Each of these three options adds a column whose name string is the
                            // same one the block loop uses later to find the field and set its
                            // value. The field type of each column comes from its own resource
                            // constant.
                            if (ShapeExportBlockNameChecker.IsChecked(model)) ShapeFieldAdder.AddField(ShapeFileFieldsGetter.GetFields(shapeFile), StringTable.ReadInternedString(136414), (CYLAVIO.Models.ArcShapeFile.eFieldType)ResourceConstants.ReadInt32(91600));
                            if (ShapeExportScaleCheckReader.IsChecked(model)) ShapeFieldAdder.AddField(ShapeFileFieldsGetter.GetFields(shapeFile), StringTable.ReadInternedString(136423), (CYLAVIO.Models.ArcShapeFile.eFieldType)ResourceConstants.ReadInt32(91604));
                            if (RotationFieldOption.IsChecked(model)) ShapeFieldAdder.AddField(ShapeFileFieldsGetter.GetFields(shapeFile), StringTable.ReadInternedString(136434), (CYLAVIO.Models.ArcShapeFile.eFieldType)ResourceConstants.ReadInt32(91608));
                            if (ShapeExportAttributesChecker.IsChecked(model))
                            {
                                // Attributes are read only from the one representative kept for
                                // each block name. A tag that appears only on other references of
                                // that name gets no column here.
                                List<CYLAVIO.Models.AttrInfo> attributes = AttrInfoListFactory.CreateAttributeList();
                                foreach (BlockReference distinctBlock in distinctBlocks)
                                {
                                    // Cancellation is checked per representative block, because
                                    // reading attributes walks each block's attribute collection.
                                    if (ProgressCancellationChecker.IsCancelled(progress)) return;
                                    AttributeListRangeAppender.AddRange(attributes, BlockAttributeInfoReader.GetAttributes(distinctBlock));
                                }
                                // Attributes are grouped by tag and the first of each group is
                                // kept, so each distinct tag gets exactly one column. For example,
                                // two representatives that both carry an attribute tagged ID add
                                // one ID column, not two.
                                foreach (CYLAVIO.Models.AttrInfo attribute in attributes.GroupBy(item => AttributeShortNameReader.GetTag(item)).Select(group => group.First()))
                                {
                                    ShapeFieldAdder.AddField(ShapeFileFieldsGetter.GetFields(shapeFile), AttributeShortNameReader.GetTag(attribute), (CYLAVIO.Models.ArcShapeFile.eFieldType)ResourceConstants.ReadInt32(91612));
                                }
                            }
                        }

                        // The column definitions are written here, after the last AddField call
                        // and before the first record. A column added after this point would come
                        // after the definitions had already been written.
                        ShapeFieldDefinitionWriter.WriteFieldDefinitions(shapeFile);
                        // The record mode is set once from a constant before any branch runs. The
                        // text loop has no record-mode call of its own and relies on the mode left
                        // in effect by earlier calls.
                        ShapeFileRecordModeSetter.SetRecordMode(shapeFile, ResourceConstants.ReadInt32(91616) != 0);

                        // The model's shape type is compared as an int against one constant per
                        // branch. The three branches are separate if statements, each guarded by
                        // its own constant.
                        if ((int)ShapeExportTypeReader.GetShapeType(model) == ResourceConstants.ReadInt32(91620))
                        {
                            // Each block reference in the collected list becomes one record: one
                            // vertex at its position, plus whichever columns the model options
                            // request.
                            foreach (BlockReference block in blocks)
                            {
                                if (ProgressCancellationChecker.IsCancelled(progress)) return;
                                // The record mode is set again for every block, from a different
                                // constant than the one set before the branches.
                                ShapeFileRecordModeSetter.SetRecordMode(shapeFile, ResourceConstants.ReadInt32(91624) != 0);
                                var vertices = ShapeFileVerticesReader.GetVertices(shapeFile);
                                // The block position supplies the single vertex. Its X, Y and Z
                                // are read into locals so that the same values feed both the
                                // vertex and the optional coordinate columns.
                                Point3d position = BlockPositionGetter.GetPosition(block);
                                double x = Point3dPlanarCoordinateReader.GetX(ref position);
                                double y = Point3dYReader.GetY(ref position);
                                double z = Point3dZReader.GetZ(ref position);
                                ShapeVertexAppender.AddVertex(vertices, x, y, z);
                                // The coordinate columns hold values rounded to a constant number
                                // of digits, while the vertex itself keeps the full value.
                                // Math.Round uses round-half-to-even by default, so at 0 digits
                                // 12.5 becomes 12 and 13.5 becomes 14.
                                if (ShapeExportXFlagReader.IsChecked(model)) ShapeFieldValueSetter.SetValue(ShapeFieldByNameGetter.GetField(ShapeFileFieldsGetter.GetFields(shapeFile), StringTable.ReadInternedString(86504)), Math.Round(x, ResourceConstants.ReadInt32(91628)));
                                if (ShapeExportYColumnChecker.IsChecked(model)) ShapeFieldValueSetter.SetValue(ShapeFieldByNameGetter.GetField(ShapeFileFieldsGetter.GetFields(shapeFile), StringTable.ReadInternedString(108635)), Math.Round(y, ResourceConstants.ReadInt32(91632)));
                                if (ShapeExportZFlagReader.IsChecked(model)) ShapeFieldValueSetter.SetValue(ShapeFieldByNameGetter.GetField(ShapeFileFieldsGetter.GetFields(shapeFile), StringTable.ReadInternedString(108638)), Math.Round(z, ResourceConstants.ReadInt32(91636)));
                                if (ShapeExportLayerColumnChecker.IsChecked(model)) ShapeFieldValueSetter.SetValue(ShapeFieldByNameGetter.GetField(ShapeFileFieldsGetter.GetFields(shapeFile), StringTable.ReadInternedString(109040)), EntityLayerNameGetter.GetLayer(block));
                                if (ShapeExportLayerFlagReader.IsChecked(model)) ShapeFieldValueSetter.SetValue(ShapeFieldByNameGetter.GetField(ShapeFileFieldsGetter.GetFields(shapeFile), StringTable.ReadInternedString(109051)), EntityLayerPropertyReader.GetValue(block));
                                // The handle is written as its string form, so the handle column
                                // holds text and not a number.
                                if (ShapeExportHandleChecker.IsChecked(model)) ShapeFieldValueSetter.SetValue(ShapeFieldByNameGetter.GetField(ShapeFileFieldsGetter.GetFields(shapeFile), StringTable.ReadInternedString(109068)), DbObjectHandleReader.GetValue(block).ToString());
                                if (ShapeExportColorOptionReader.IsChecked(model)) ShapeFieldValueSetter.SetValue(ShapeFieldByNameGetter.GetField(ShapeFileFieldsGetter.GetFields(shapeFile), StringTable.ReadInternedString(109081)), EntityColorIndexReader.GetColorIndex(block));
                                if (ShapeExportBlockNameChecker.IsChecked(model)) ShapeFieldValueSetter.SetValue(ShapeFieldByNameGetter.GetField(ShapeFileFieldsGetter.GetFields(shapeFile), StringTable.ReadInternedString(136414)), BlockReferenceNameReader.GetBlockName(block));
                                // The rotation is multiplied by one resource constant, divided by
                                // another, and then rounded to a constant number of digits. Text
                                // rotation further down is floored instead of rounded.
                                if (RotationFieldOption.IsChecked(model)) ShapeFieldValueSetter.SetValue(ShapeFieldByNameGetter.GetField(ShapeFileFieldsGetter.GetFields(shapeFile), StringTable.ReadInternedString(136434)), Math.Round(BlockRotationGetter.GetRotation(block) * ResourceConstants.ReadDouble(91640) / ResourceConstants.ReadDouble(91648), ResourceConstants.ReadInt32(91656)));
                                if (ShapeExportScaleCheckReader.IsChecked(model))
                                {
                                    var scaleField = ShapeFieldByNameGetter.GetField(ShapeFileFieldsGetter.GetFields(shapeFile), StringTable.ReadInternedString(136423));
                                    // Only the X scale factor is exported, and it is floored. For
                                    // example, 2.9 becomes 2 and -0.5 becomes -1, so any
                                    // fractional scale loses its fraction.
                                    Scale3d scale = BlockScaleFactorsReader.GetScaleFactors(block);
                                    ShapeFieldValueSetter.SetValue(scaleField, Math.Floor(ScaleFactorXReader.GetX(ref scale)));
                                }
                                // When the attributes option is off, the byte value is a resource
                                // constant. When it is on, the value is 1 if the block's attribute
                                // count exceeds another constant, otherwise 0. Any nonzero value
                                // runs the attribute-writing loop below.
                                if ((byte)(!ShapeExportAttributesChecker.IsChecked(model) ? ResourceConstants.ReadInt32(91664) : (AttributeCounter.GetCount(AttributeCollectionReader.GetAttributeCollection(block)) > ResourceConstants.ReadInt32(91660) ? 1 : 0)) != 0)
                                {
                                    // Attributes are read from this block itself, not from its
                                    // representative. Each value goes into the column named by the
                                    // attribute's tag, and the value is looked up by the
                                    // attribute's full key.
                                    List<CYLAVIO.Models.AttrInfo> blockAttributes = BlockAttributeInfoReader.GetAttributes(block);
                                    foreach (CYLAVIO.Models.AttrInfo attribute in blockAttributes)
                                    {
                                        ShapeFieldValueSetter.SetValue(ShapeFieldByNameGetter.GetField(ShapeFileFieldsGetter.GetFields(shapeFile), AttributeShortNameReader.GetTag(attribute)), BlockAttributeValueReader.GetAttributeValue(block, AttrInfoFullNameReader.GetKey(attribute)));
                                    }
                                }
                                // The record is written only after the vertex and every requested
                                // field value have been set on the shapefile.
                                ShapeRecordWriter.WriteRecord(shapeFile);
                                done += ResourceConstants.ReadInt32(91668);
                                // Percent is the done-to-total quotient scaled by a constant and
                                // truncated by the int cast. For example, done 3 of total 12 gives
                                // 0.25 before the constant multiplier; truncation then drops any
                                // fractional part.
                                int percent = (int)((double)done / (double)total * ResourceConstants.ReadDouble(91672));
                                // The status text formats the title, the done count and the total
                                // into one message string read from the string table.
                                ProgressWindowMessageSetter.SetStatus(progress, CompositeStringFormatter.Format(StringTable.ReadInternedString(136445), title, done, total));
                                ProgressWindowUpdater.SetProgress(progress, percent);
                            }

                            // Texts are collected from the same selection independently of the
                            // block list. Each text becomes one record with a single vertex at its
                            // position.
                            List<DBText> texts = SelectedTextCollector.GetTexts(ShapeExportSelectionGetter.GetSelection(model));
                            foreach (DBText text in texts)
                            {
                                if (ProgressCancellationChecker.IsCancelled(progress)) return;
                                var vertices = ShapeFileVerticesReader.GetVertices(shapeFile);
                                Point3d position = DbTextPositionGetter.GetPosition(text);
                                double x = Point3dPlanarCoordinateReader.GetX(ref position);
                                double y = Point3dYReader.GetY(ref position);
                                double z = Point3dZReader.GetZ(ref position);
                                ShapeVertexAppender.AddVertex(vertices, x, y, z);
                                // Unlike the block and point loops, the text coordinate columns
                                // are written unrounded.
                                if (ShapeExportXFlagReader.IsChecked(model)) ShapeFieldValueSetter.SetValue(ShapeFieldByNameGetter.GetField(ShapeFileFieldsGetter.GetFields(shapeFile), StringTable.ReadInternedString(86504)), x);
                                if (ShapeExportYColumnChecker.IsChecked(model)) ShapeFieldValueSetter.SetValue(ShapeFieldByNameGetter.GetField(ShapeFileFieldsGetter.GetFields(shapeFile), StringTable.ReadInternedString(108635)), y);
                                if (ShapeExportZFlagReader.IsChecked(model)) ShapeFieldValueSetter.SetValue(ShapeFieldByNameGetter.GetField(ShapeFileFieldsGetter.GetFields(shapeFile), StringTable.ReadInternedString(108638)), z);
                                // Two separate options fill two different columns from two
                                // separate text readers, so either column can be filled on its
                                // own.
                                if (ShapeExportTextOptionReader.IsChecked(model)) ShapeFieldValueSetter.SetValue(ShapeFieldByNameGetter.GetField(ShapeFileFieldsGetter.GetFields(shapeFile), StringTable.ReadInternedString(109114)), DbTextStringGetter.GetTextString(text));
                                // The text rotation is scaled by the ratio of two resource
                                // constants and then floored. Block rotation is rounded instead,
                                // so the two can differ by one for the same angle.
                                if (ShapeExportTextRotationOptionReader.IsChecked(model)) ShapeFieldValueSetter.SetValue(ShapeFieldByNameGetter.GetField(ShapeFileFieldsGetter.GetFields(shapeFile), StringTable.ReadInternedString(109131)), Math.Floor(DbTextRotationReader.GetRotation(text) * ResourceConstants.ReadDouble(91680) / ResourceConstants.ReadDouble(91688)));
                                if (ShapeExportTextChecker.IsChecked(model)) ShapeFieldValueSetter.SetValue(ShapeFieldByNameGetter.GetField(ShapeFileFieldsGetter.GetFields(shapeFile), StringTable.ReadInternedString(109148)), DbTextContentReader.GetValue(text));
                                ShapeRecordWriter.WriteRecord(shapeFile);
                                done += ResourceConstants.ReadInt32(91696);
                                int percent = (int)((double)done / (double)total * ResourceConstants.ReadDouble(91700));
                                ProgressWindowMessageSetter.SetStatus(progress, CompositeStringFormatter.Format(StringTable.ReadInternedString(136445), title, done, total));
                                ProgressWindowUpdater.SetProgress(progress, percent);
                            }

                            // Points come from the selection as values. Each point becomes one
                            // record with a single vertex and optional X, Y and Z columns; these
                            // records carry no layer, handle or colour data.
                            List<Point3d> points = SelectionPointReader.GetPoints(ShapeExportSelectionGetter.GetSelection(model));
                            foreach (Point3d item in points)
                            {
                                // The foreach variable cannot be passed by ref, so it is copied
                                // into a local before the ref-taking coordinate readers are called
                                // on it.
                                Point3d point = item;
                                if (ProgressCancellationChecker.IsCancelled(progress)) return;
                                // The record mode is set for every point from its own constant,
                                // just as the block loop does for every block.
                                ShapeFileRecordModeSetter.SetRecordMode(shapeFile, ResourceConstants.ReadInt32(91708) != 0);
                                ShapeVertexAppender.AddVertex(ShapeFileVerticesReader.GetVertices(shapeFile), Point3dPlanarCoordinateReader.GetX(ref point), Point3dYReader.GetY(ref point), Point3dZReader.GetZ(ref point));
                                if (ShapeExportXFlagReader.IsChecked(model)) ShapeFieldValueSetter.SetValue(ShapeFieldByNameGetter.GetField(ShapeFileFieldsGetter.GetFields(shapeFile), StringTable.ReadInternedString(86504)), Math.Round(Point3dPlanarCoordinateReader.GetX(ref point), ResourceConstants.ReadInt32(91712)));
                                if (ShapeExportYColumnChecker.IsChecked(model)) ShapeFieldValueSetter.SetValue(ShapeFieldByNameGetter.GetField(ShapeFileFieldsGetter.GetFields(shapeFile), StringTable.ReadInternedString(108635)), Math.Round(Point3dYReader.GetY(ref point), ResourceConstants.ReadInt32(91716)));
                                if (ShapeExportZFlagReader.IsChecked(model)) ShapeFieldValueSetter.SetValue(ShapeFieldByNameGetter.GetField(ShapeFileFieldsGetter.GetFields(shapeFile), StringTable.ReadInternedString(108638)), Math.Round(Point3dZReader.GetZ(ref point), ResourceConstants.ReadInt32(91720)));
                                ShapeRecordWriter.WriteRecord(shapeFile);
                                done += ResourceConstants.ReadInt32(91724);
                                int percent = (int)((double)done / (double)total * ResourceConstants.ReadDouble(91728));
                                ProgressWindowMessageSetter.SetStatus(progress, CompositeStringFormatter.Format(StringTable.ReadInternedString(136445), title, done, total));
                                ProgressWindowUpdater.SetProgress(progress, percent);
                            }
                        }

                        // The second branch walks the selection once per entity kind. A first pass
                        // gathers 2D polylines and converted curves, and a second, separate pass
                        // gathers 3D polylines.
                        if ((int)ShapeExportTypeReader.GetShapeType(model) == ResourceConstants.ReadInt32(91736))
                        {
                            List<Polyline> polylines = PolylineListFactory.CreatePolylineList();
                            foreach (LanlaZa.EditorInput.SelectedObject selected in ShapeExportSelectionGetter.GetSelection(model))
                            {
                                // Every selected object is opened again inside the shared
                                // transaction. The as cast gives null for non-entities, and a null
                                // matches none of the type tests below.
                                Entity entity = TransactionObjectOpener.GetObject(transaction, SelectedObjectIdReader.GetObjectId(selected), (OpenMode)ResourceConstants.ReadInt32(91740)) as Entity;
                                if (entity is Polyline)
                                {
                                    Polyline polyline = entity as Polyline;
                                    // The closed flag is turned into 1 or 0 and compared with a
                                    // constant, so only polylines whose flag matches that constant
                                    // are kept.
                                    if ((PolylineLinetypeAndClosureReader.IsClosed(polyline) ? 1 : 0) == ResourceConstants.ReadInt32(91744)) PolylineListAppender.Add(polylines, polyline);
                                }
                                else if (entity is Line)
                                {
                                    Line line = entity as Line;
                                    // A line is converted to a new polyline. The converted
                                    // polyline takes its elevation from the line's start point Z,
                                    // and then the line's properties are copied onto it.
                                    Polyline converted = LineToPolylineConverter.ToPolyline(line);
                                    Point3d start = CurveStartPointReader.GetStartPoint(line);
                                    PolylineDisplayPropertySetter.SetElevation(converted, Point3dZReader.GetZ(ref start));
                                    EntityPropertyCopier.CopyProperties(line, converted);
                                    PolylineListAppender.Add(polylines, converted);
                                }
                                else if (entity is Arc)
                                {
                                    Arc arc = entity as Arc;
                                    // Arcs follow the same route as lines: convert, set the
                                    // elevation from the start point Z, copy properties, add to
                                    // the list.
                                    Polyline converted = ArcToPolylineConverter.ToPolyline(arc);
                                    Point3d start = CurveStartPointReader.GetStartPoint(arc);
                                    PolylineDisplayPropertySetter.SetElevation(converted, Point3dZReader.GetZ(ref start));
                                    EntityPropertyCopier.CopyProperties(arc, converted);
                                    PolylineListAppender.Add(polylines, converted);
                                }
                                else if (entity is Spline)
                                {
                                    Spline spline = entity as Spline;
                                    // The spline converter's result is cast with as. Its elevation
                                    // and properties are then set in the same way as for lines and
                                    // arcs.
                                    Polyline converted = SplineToPolylineConverter.ToPolyline(spline) as Polyline;
                                    Point3d start = CurveStartPointReader.GetStartPoint(spline);
                                    PolylineDisplayPropertySetter.SetElevation(converted, Point3dZReader.GetZ(ref start));
                                    EntityPropertyCopier.CopyProperties(spline, converted);
                                    PolylineListAppender.Add(polylines, converted);
                                }
                            }

                            foreach (Polyline polyline in polylines)
                            {
                                // Null entries are skipped before cloning.
                                if (ObjectReferenceComparer.AreEqual(polyline, null)) continue;
                                // The vertex loop and the disposal below work on the object
                                // returned by the clone call, not on the listed polyline.
                                Polyline clone = DbObjectCloner.Clone(polyline) as Polyline;
                                if (PolylineClosedCheck.Check(clone))
                                {
                                    // When the check passes, clone is reassigned to the
                                    // converter's result before the using statement. The using
                                    // therefore disposes that result, not the object the clone
                                    // call returned.
                                    clone = PolylineBulgeReducer.Convert(clone);
                                }
                                using (clone)
                                {
                                    // The vertex count is read again on every pass, and the start
                                    // index and step are both resource constants. Each visited
                                    // vertex is appended with its full X, Y and Z.
                                    for (int index = ResourceConstants.ReadInt32(91748); index < PolylineVertexCounter.GetNumberOfVertices(clone); index += ResourceConstants.ReadInt32(91752))
                                    {
                                        var vertices = ShapeFileVerticesReader.GetVertices(shapeFile);
                                        Point3d vertex = PolylinePoint3dAtIndexGetter.GetPoint3dAt(clone, index);
                                        ShapeVertexAppender.AddVertex(vertices, Point3dPlanarCoordinateReader.GetX(ref vertex), Point3dYReader.GetY(ref vertex), Point3dZReader.GetZ(ref vertex));
                                    }
                                    if (ShapeExportLayerColumnChecker.IsChecked(model)) ShapeFieldValueSetter.SetValue(ShapeFieldByNameGetter.GetField(ShapeFileFieldsGetter.GetFields(shapeFile), StringTable.ReadInternedString(109040)), EntityLayerNameGetter.GetLayer(clone));
                                    if (ShapeExportLayerFlagReader.IsChecked(model)) ShapeFieldValueSetter.SetValue(ShapeFieldByNameGetter.GetField(ShapeFileFieldsGetter.GetFields(shapeFile), StringTable.ReadInternedString(109051)), EntityLayerPropertyReader.GetValue(clone));
                                    if (ShapeExportHandleChecker.IsChecked(model)) ShapeFieldValueSetter.SetValue(ShapeFieldByNameGetter.GetField(ShapeFileFieldsGetter.GetFields(shapeFile), StringTable.ReadInternedString(109068)), DbObjectHandleReader.GetValue(clone).ToString());
                                    if (ShapeExportColorOptionReader.IsChecked(model)) ShapeFieldValueSetter.SetValue(ShapeFieldByNameGetter.GetField(ShapeFileFieldsGetter.GetFields(shapeFile), StringTable.ReadInternedString(109081)), EntityColorIndexReader.GetColorIndex(clone));
                                    if (ShapeExportColourColumnChecker.IsChecked(model)) ShapeFieldValueSetter.SetValue(ShapeFieldByNameGetter.GetField(ShapeFileFieldsGetter.GetFields(shapeFile), StringTable.ReadInternedString(136472)), EntityColourIndexGetter.GetValue(clone));
                                    // For 2D polylines, the Z column takes the polyline's
                                    // elevation, which for converted curves was set from their
                                    // start point.
                                    if (ShapeExportZFlagReader.IsChecked(model)) ShapeFieldValueSetter.SetValue(ShapeFieldByNameGetter.GetField(ShapeFileFieldsGetter.GetFields(shapeFile), StringTable.ReadInternedString(108638)), PolylineDisplayPropertyReader.GetElevation(clone));
                                    // Area and length share one try block. If computing either one
                                    // throws a Teigha exception, the catch writes constants into
                                    // both columns even when their options are off. A length
                                    // failure therefore also overwrites an area already set.
                                    try
                                    {
                                        if (ShapeExportAreaOptionReader.IsChecked(model)) ShapeFieldValueSetter.SetValue(ShapeFieldByNameGetter.GetField(ShapeFileFieldsGetter.GetFields(shapeFile), StringTable.ReadInternedString(109092)), CurveAreaReader.GetValue(clone));
                                        if (ShapeExportLengthOptionReader.IsChecked(model)) ShapeFieldValueSetter.SetValue(ShapeFieldByNameGetter.GetField(ShapeFileFieldsGetter.GetFields(shapeFile), StringTable.ReadInternedString(109101)), PolylineLengthMeasurer.GetValue(clone));
                                    }
                                    catch (Teigha.Runtime.Exception)
                                    {
                                        ShapeFieldValueSetter.SetValue(ShapeFieldByNameGetter.GetField(ShapeFileFieldsGetter.GetFields(shapeFile), StringTable.ReadInternedString(109092)), ResourceConstants.ReadInt32(91756));
                                        ShapeFieldValueSetter.SetValue(ShapeFieldByNameGetter.GetField(ShapeFileFieldsGetter.GetFields(shapeFile), StringTable.ReadInternedString(109101)), ResourceConstants.ReadInt32(91760));
                                    }
                                }
                                // A failed record write is swallowed. The loop continues with the
                                // next polyline without advancing done, so the progress ratio
                                // falls behind the records actually attempted.
                                try
                                {
                                    ShapeRecordWriter.WriteRecord(shapeFile);
                                }
                                catch (Exception)
                                {
                                    continue;
                                }
                                done += ResourceConstants.ReadInt32(91764);
                                // The ratio goes to the status bar, while the window percent comes
                                // from a separately read constant multiplier and an int cast. For
                                // polylines the window status shows only the title; a null title
                                // is shown as an empty string.
                                double ratio = (double)done / (double)total * ResourceConstants.ReadDouble(91768);
                                StatusBarProgressReporter.ReportProgress(title, ratio);
                                int percent = (int)((double)done / (double)total * ResourceConstants.ReadDouble(91776));
                                ProgressWindowMessageSetter.SetStatus(progress, title ?? "");
                                ProgressWindowUpdater.SetProgress(progress, percent);
                            }

                            // A second pass over the selection opens each object again and keeps
                            // only 3D polylines whose closed flag, as 1 or 0, equals a constant.
                            List<Polyline3d> polylines3d = Polyline3dListFactory.CreatePolyline3dList();
                            foreach (LanlaZa.EditorInput.SelectedObject selected in ShapeExportSelectionGetter.GetSelection(model))
                            {
                                Entity entity = TransactionObjectOpener.GetObject(transaction, SelectedObjectIdReader.GetObjectId(selected), (OpenMode)ResourceConstants.ReadInt32(91784)) as Entity;
                                if (entity is Polyline3d)
                                {
                                    Polyline3d candidate = entity as Polyline3d;
                                    if ((Polyline3dClosedChecker.IsClosed(candidate) ? 1 : 0) == ResourceConstants.ReadInt32(91788))
                                    {
                                        Polyline3dListAdder.Add(polylines3d, candidate);
                                    }
                                }
                            }

                            foreach (Polyline3d polyline3d in polylines3d)
                            {
                                // The vertex collection is read once and used both for the shape
                                // vertices and later for the Z column.
                                Point3dCollection vertices3d = Polyline3dVertexCollector.GetVertices(polyline3d);
                                foreach (Point3d item in vertices3d)
                                {
                                    Point3d vertex = item;
                                    ShapeVertexAppender.AddVertex(ShapeFileVerticesReader.GetVertices(shapeFile), Point3dPlanarCoordinateReader.GetX(ref vertex), Point3dYReader.GetY(ref vertex), Point3dZReader.GetZ(ref vertex));
                                }
                                if (ShapeExportLayerColumnChecker.IsChecked(model)) ShapeFieldValueSetter.SetValue(ShapeFieldByNameGetter.GetField(ShapeFileFieldsGetter.GetFields(shapeFile), StringTable.ReadInternedString(109040)), EntityLayerNameGetter.GetLayer(polyline3d));
                                if (ShapeExportLayerFlagReader.IsChecked(model)) ShapeFieldValueSetter.SetValue(ShapeFieldByNameGetter.GetField(ShapeFileFieldsGetter.GetFields(shapeFile), StringTable.ReadInternedString(109051)), EntityLayerPropertyReader.GetValue(polyline3d));
                                if (ShapeExportHandleChecker.IsChecked(model)) ShapeFieldValueSetter.SetValue(ShapeFieldByNameGetter.GetField(ShapeFileFieldsGetter.GetFields(shapeFile), StringTable.ReadInternedString(109068)), DbObjectHandleReader.GetValue(polyline3d).ToString());
                                if (ShapeExportColorOptionReader.IsChecked(model)) ShapeFieldValueSetter.SetValue(ShapeFieldByNameGetter.GetField(ShapeFileFieldsGetter.GetFields(shapeFile), StringTable.ReadInternedString(109081)), EntityColorIndexReader.GetColorIndex(polyline3d));
                                // For 3D polylines this colour column gets a resource constant and
                                // not a value read from the entity.
                                if (ShapeExportColourColumnChecker.IsChecked(model)) ShapeFieldValueSetter.SetValue(ShapeFieldByNameGetter.GetField(ShapeFileFieldsGetter.GetFields(shapeFile), StringTable.ReadInternedString(136472)), ResourceConstants.ReadInt32(91792));
                                // Only the area call is guarded here. On a Teigha exception the
                                // area column gets a constant; length is computed outside the try,
                                // so a failure there is not caught.
                                try
                                {
                                    if (ShapeExportAreaOptionReader.IsChecked(model)) ShapeFieldValueSetter.SetValue(ShapeFieldByNameGetter.GetField(ShapeFileFieldsGetter.GetFields(shapeFile), StringTable.ReadInternedString(109092)), CurveAreaReader.GetValue(polyline3d));
                                }
                                catch (Teigha.Runtime.Exception)
                                {
                                    ShapeFieldValueSetter.SetValue(ShapeFieldByNameGetter.GetField(ShapeFileFieldsGetter.GetFields(shapeFile), StringTable.ReadInternedString(109092)), ResourceConstants.ReadInt32(91796));
                                }
                                if (ShapeExportLengthOptionReader.IsChecked(model)) ShapeFieldValueSetter.SetValue(ShapeFieldByNameGetter.GetField(ShapeFileFieldsGetter.GetFields(shapeFile), StringTable.ReadInternedString(109101)), Polyline3dLengthGetter.GetValue(polyline3d));
                                if (ShapeExportZFlagReader.IsChecked(model))
                                {
                                    var elevationField = ShapeFieldByNameGetter.GetField(ShapeFileFieldsGetter.GetFields(shapeFile), StringTable.ReadInternedString(108638));
                                    // The Z column takes the Z of the vertex at a constant index
                                    // of the already collected vertices, not an elevation
                                    // property.
                                    Point3d first = CollectionItemGetter.GetItem(vertices3d, ResourceConstants.ReadInt32(91800));
                                    ShapeFieldValueSetter.SetValue(elevationField, Point3dZReader.GetZ(ref first));
                                }
                                ShapeRecordWriter.WriteRecord(shapeFile);
                                done += ResourceConstants.ReadInt32(91804);
                                double ratio = (double)done / (double)total * ResourceConstants.ReadDouble(91808);
                                StatusBarProgressReporter.ReportProgress(title, ratio);
                                ProgressWindowMessageSetter.SetStatus(progress, title ?? "");
                                // The same ratio feeds both the status bar and the window,
                                // truncated to int for the window.
                                ProgressWindowUpdater.SetProgress(progress, (int)ratio);
                            }
                        }

                        // The third branch keeps only closed shapes: closed polylines, circles,
                        // ellipses and hatch outlines in a first pass, and closed 3D polylines in
                        // a second pass.
                        if ((int)ShapeExportTypeReader.GetShapeType(model) == ResourceConstants.ReadInt32(91816))
                        {
                            List<Polyline> polygons = PolylineListFactory.CreatePolylineList();
                            foreach (LanlaZa.EditorInput.SelectedObject selected in ShapeExportSelectionGetter.GetSelection(model))
                            {
                                Entity entity = TransactionObjectOpener.GetObject(transaction, SelectedObjectIdReader.GetObjectId(selected), (OpenMode)ResourceConstants.ReadInt32(91820)) as Entity;
                                if (entity is Polyline)
                                {
                                    Polyline polyline = entity as Polyline;
                                    // Here the closed test is taken directly as a bool and not
                                    // compared with a constant, so open polylines never become
                                    // polygons.
                                    if (PolylineLinetypeAndClosureReader.IsClosed(polyline)) PolylineListAppender.Add(polygons, polyline);
                                }
                                else if (entity is Circle)
                                {
                                    Circle circle = entity as Circle;
                                    // Circles and ellipses are converted the same way as curves in
                                    // the polyline branch: elevation from the start point Z, then
                                    // properties copied from the source.
                                    Polyline converted = CircleToPolylineConverter.ToPolyline(circle);
                                    Point3d start = CurveStartPointReader.GetStartPoint(circle);
                                    PolylineDisplayPropertySetter.SetElevation(converted, Point3dZReader.GetZ(ref start));
                                    EntityPropertyCopier.CopyProperties(circle, converted);
                                    PolylineListAppender.Add(polygons, converted);
                                }
                                else if (entity is Ellipse)
                                {
                                    Ellipse ellipse = entity as Ellipse;
                                    Polyline converted = EllipsePolylineConverter.ToPolyline(ellipse);
                                    Point3d start = CurveStartPointReader.GetStartPoint(ellipse);
                                    PolylineDisplayPropertySetter.SetElevation(converted, Point3dZReader.GetZ(ref start));
                                    EntityPropertyCopier.CopyProperties(ellipse, converted);
                                    PolylineListAppender.Add(polygons, converted);
                                }
                                else if (entity is Hatch)
                                {
                                    Hatch hatch = entity as Hatch;
                                    // The hatch's boundary curves are gathered into a
                                    // DBObjectCollection, because the region builder takes that
                                    // collection type.
                                    List<Curve> boundary = HatchBoundaryCurveReader.GetBoundaryCurves(hatch);
                                    DBObjectCollection curves = DbObjectCollectionFactory.CreateObjectCollection();
                                    foreach (Curve curve in boundary)
                                    {
                                        DbObjectCollectionAppender.Add(curves, curve);
                                    }
                                    DBObjectCollection regions = CurveRegionBuilder.CreateRegions(curves);
                                    // Only the first region built from the hatch boundary is used,
                                    // and only the first piece of its explosion. If that piece is
                                    // not a Polyline, the cast yields null and the hatch is
                                    // skipped.
                                    DBObjectCollection exploded = ExplodedPartsCollector.Explode(DbObjectCollectionIndexer.GetItem(regions, ResourceConstants.ReadInt32(91824)) as Region);
                                    Polyline outline = DbObjectCollectionIndexer.GetItem(exploded, ResourceConstants.ReadInt32(91828)) as Polyline;
                                    if (NullChecker.AreNotEqual(outline, null))
                                    {
                                        // The outline takes its elevation from the hatch itself.
                                        // Unlike the other conversions, no entity properties are
                                        // copied onto it, so its layer and colour columns come
                                        // from the outline.
                                        PolylineDisplayPropertySetter.SetElevation(outline, HatchElevationReader.GetElevation(hatch));
                                        PolylineListAppender.Add(polygons, outline);
                                    }
                                }
                            }

                            foreach (Polyline polygon in polygons)
                            {
                                // Every listed polygon is cloned; this loop has no null check and
                                // no cancellation check.
                                Polyline clone = DbObjectCloner.Clone(polygon) as Polyline;
                                if (PolylineClosedCheck.Check(clone))
                                {
                                    clone = PolylineBulgeReducer.Convert(clone);
                                }
                                using (clone)
                                {
                                    for (int index = ResourceConstants.ReadInt32(91832); index < PolylineVertexCounter.GetNumberOfVertices(clone); index += ResourceConstants.ReadInt32(91836))
                                    {
                                        var vertices = ShapeFileVerticesReader.GetVertices(shapeFile);
                                        Point3d vertex = PolylinePoint3dAtIndexGetter.GetPoint3dAt(clone, index);
                                        ShapeVertexAppender.AddVertex(vertices, Point3dPlanarCoordinateReader.GetX(ref vertex), Point3dYReader.GetY(ref vertex), Point3dZReader.GetZ(ref vertex));
                                    }
                                    // After the loop, one more vertex is appended. Its X, Y and Z
                                    // come from points read at three resource-constant indices of
                                    // the clone, so each ring gets one vertex more than the loop
                                    // alone would add.
                                    var closingVertices = ShapeFileVerticesReader.GetVertices(shapeFile);
                                    Point3d closingX = PolylinePoint3dAtIndexGetter.GetPoint3dAt(clone, ResourceConstants.ReadInt32(91840));
                                    double closeX = Point3dPlanarCoordinateReader.GetX(ref closingX);
                                    Point3d closingY = PolylinePoint3dAtIndexGetter.GetPoint3dAt(clone, ResourceConstants.ReadInt32(91844));
                                    double closeY = Point3dYReader.GetY(ref closingY);
                                    Point3d closingZ = PolylinePoint3dAtIndexGetter.GetPoint3dAt(clone, ResourceConstants.ReadInt32(91848));
                                    ShapeVertexAppender.AddVertex(closingVertices, closeX, closeY, Point3dZReader.GetZ(ref closingZ));
                                    if (ShapeExportLayerColumnChecker.IsChecked(model)) ShapeFieldValueSetter.SetValue(ShapeFieldByNameGetter.GetField(ShapeFileFieldsGetter.GetFields(shapeFile), StringTable.ReadInternedString(109040)), EntityLayerNameGetter.GetLayer(clone));
                                    if (ShapeExportLayerFlagReader.IsChecked(model)) ShapeFieldValueSetter.SetValue(ShapeFieldByNameGetter.GetField(ShapeFileFieldsGetter.GetFields(shapeFile), StringTable.ReadInternedString(109051)), EntityLayerPropertyReader.GetValue(clone));
                                    if (ShapeExportHandleChecker.IsChecked(model)) ShapeFieldValueSetter.SetValue(ShapeFieldByNameGetter.GetField(ShapeFileFieldsGetter.GetFields(shapeFile), StringTable.ReadInternedString(109068)), DbObjectHandleReader.GetValue(clone).ToString());
                                    if (ShapeExportColorOptionReader.IsChecked(model)) ShapeFieldValueSetter.SetValue(ShapeFieldByNameGetter.GetField(ShapeFileFieldsGetter.GetFields(shapeFile), StringTable.ReadInternedString(109081)), EntityColorIndexReader.GetColorIndex(clone));
                                    if (ShapeExportColourColumnChecker.IsChecked(model)) ShapeFieldValueSetter.SetValue(ShapeFieldByNameGetter.GetField(ShapeFileFieldsGetter.GetFields(shapeFile), StringTable.ReadInternedString(136472)), EntityColourIndexGetter.GetValue(clone));
                                    if (ShapeExportZFlagReader.IsChecked(model)) ShapeFieldValueSetter.SetValue(ShapeFieldByNameGetter.GetField(ShapeFileFieldsGetter.GetFields(shapeFile), StringTable.ReadInternedString(108638)), PolylineDisplayPropertyReader.GetElevation(clone));
                                    // Only the area call is guarded. On a Teigha exception the
                                    // area column gets a constant, and length is computed after
                                    // the try.
                                    try
                                    {
                                        if (ShapeExportAreaOptionReader.IsChecked(model)) ShapeFieldValueSetter.SetValue(ShapeFieldByNameGetter.GetField(ShapeFileFieldsGetter.GetFields(shapeFile), StringTable.ReadInternedString(109092)), CurveAreaReader.GetValue(clone));
                                    }
                                    catch (Teigha.Runtime.Exception)
                                    {
                                        ShapeFieldValueSetter.SetValue(ShapeFieldByNameGetter.GetField(ShapeFileFieldsGetter.GetFields(shapeFile), StringTable.ReadInternedString(109092)), ResourceConstants.ReadInt32(91852));
                                    }
                                    if (ShapeExportLengthOptionReader.IsChecked(model)) ShapeFieldValueSetter.SetValue(ShapeFieldByNameGetter.GetField(ShapeFileFieldsGetter.GetFields(shapeFile), StringTable.ReadInternedString(109101)), PolylineLengthMeasurer.GetValue(clone));
                                }
                                // This write has no try, so a failure here propagates out of the
                                // method, and the transaction is disposed without a commit.
                                ShapeRecordWriter.WriteRecord(shapeFile);
                                done += ResourceConstants.ReadInt32(91856);
                                // Polygon progress goes only to the status bar; the progress
                                // window is not updated in this loop.
                                double ratio = (double)done / (double)total * ResourceConstants.ReadDouble(91860);
                                StatusBarProgressReporter.ReportProgress(title, ratio);
                            }

                            // A further pass over the selection opens every object again and keeps
                            // only closed 3D polylines.
                            List<Polyline3d> polygons3d = Polyline3dListFactory.CreatePolyline3dList();
                            foreach (LanlaZa.EditorInput.SelectedObject selected in ShapeExportSelectionGetter.GetSelection(model))
                            {
                                Entity entity = TransactionObjectOpener.GetObject(transaction, SelectedObjectIdReader.GetObjectId(selected), (OpenMode)ResourceConstants.ReadInt32(91868)) as Entity;
                                if (entity is Polyline3d)
                                {
                                    Polyline3d candidate = entity as Polyline3d;
                                    if (Polyline3dClosedChecker.IsClosed(candidate))
                                    {
                                        Polyline3dListAdder.Add(polygons3d, candidate);
                                    }
                                }
                            }

                            foreach (Polyline3d polygon3d in polygons3d)
                            {
                                Point3dCollection vertices3d = Polyline3dVertexCollector.GetVertices(polygon3d);
                                foreach (Point3d item in vertices3d)
                                {
                                    Point3d vertex = item;
                                    ShapeVertexAppender.AddVertex(ShapeFileVerticesReader.GetVertices(shapeFile), Point3dPlanarCoordinateReader.GetX(ref vertex), Point3dYReader.GetY(ref vertex), Point3dZReader.GetZ(ref vertex));
                                }
                                if (ShapeExportLayerColumnChecker.IsChecked(model)) ShapeFieldValueSetter.SetValue(ShapeFieldByNameGetter.GetField(ShapeFileFieldsGetter.GetFields(shapeFile), StringTable.ReadInternedString(109040)), EntityLayerNameGetter.GetLayer(polygon3d));
                                if (ShapeExportLayerFlagReader.IsChecked(model)) ShapeFieldValueSetter.SetValue(ShapeFieldByNameGetter.GetField(ShapeFileFieldsGetter.GetFields(shapeFile), StringTable.ReadInternedString(109051)), EntityLayerPropertyReader.GetValue(polygon3d));
                                if (ShapeExportHandleChecker.IsChecked(model)) ShapeFieldValueSetter.SetValue(ShapeFieldByNameGetter.GetField(ShapeFileFieldsGetter.GetFields(shapeFile), StringTable.ReadInternedString(109068)), DbObjectHandleReader.GetValue(polygon3d).ToString());
                                if (ShapeExportColorOptionReader.IsChecked(model)) ShapeFieldValueSetter.SetValue(ShapeFieldByNameGetter.GetField(ShapeFileFieldsGetter.GetFields(shapeFile), StringTable.ReadInternedString(109081)), EntityColorIndexReader.GetColorIndex(polygon3d));
                                if (ShapeExportColourColumnChecker.IsChecked(model)) ShapeFieldValueSetter.SetValue(ShapeFieldByNameGetter.GetField(ShapeFileFieldsGetter.GetFields(shapeFile), StringTable.ReadInternedString(136472)), ResourceConstants.ReadInt32(91872));
                                if (ShapeExportZFlagReader.IsChecked(model))
                                {
                                    var elevationField = ShapeFieldByNameGetter.GetField(ShapeFileFieldsGetter.GetFields(shapeFile), StringTable.ReadInternedString(108638));
                                    // As in the 3D polyline loop, the Z column takes the Z of the
                                    // vertex at a constant index.
                                    Point3d first = CollectionItemGetter.GetItem(vertices3d, ResourceConstants.ReadInt32(91876));
                                    ShapeFieldValueSetter.SetValue(elevationField, Point3dZReader.GetZ(ref first));
                                }
                                try
                                {
                                    if (ShapeExportAreaOptionReader.IsChecked(model)) ShapeFieldValueSetter.SetValue(ShapeFieldByNameGetter.GetField(ShapeFileFieldsGetter.GetFields(shapeFile), StringTable.ReadInternedString(109092)), CurveAreaReader.GetValue(polygon3d));
                                }
                                catch (Teigha.Runtime.Exception)
                                {
                                    ShapeFieldValueSetter.SetValue(ShapeFieldByNameGetter.GetField(ShapeFileFieldsGetter.GetFields(shapeFile), StringTable.ReadInternedString(109092)), ResourceConstants.ReadInt32(91880));
                                }
                                if (ShapeExportLengthOptionReader.IsChecked(model)) ShapeFieldValueSetter.SetValue(ShapeFieldByNameGetter.GetField(ShapeFileFieldsGetter.GetFields(shapeFile), StringTable.ReadInternedString(109101)), Polyline3dLengthGetter.GetValue(polygon3d));
                                // One record is written per closed 3D polyline, with no
                                // cancellation check inside this loop.
                                ShapeRecordWriter.WriteRecord(shapeFile);
                            }
                            // Here done advances once after the whole loop and not once per
                            // record. The status bar is therefore updated a single time for all
                            // closed 3D polylines.
                            done += ResourceConstants.ReadInt32(91884);
                            double polygonRatio = (double)done / (double)total * ResourceConstants.ReadDouble(91888);
                            StatusBarProgressReporter.ReportProgress(title, polygonRatio);
                        }
                        // The commit comes only after every selected branch has finished; an early
                        // return leaves it unreached.
                        TransactionCommitter.Commit(transaction);
                    }

                    // The projection is parsed from the model's projection text after the
                    // transaction, because it needs no database objects.
                    CYLAVIO.Models.Projection projection = BlockExporter.ParseProjection(ProjectionTextReader.GetProjectionText(model));
                    CYLAVIO.Models.UnitLANNODEX unit = ShapeExportUnitReader.GetUnit(model);
                    string unitLabel = StringTable.ReadInternedString(136491);
                    // Each false offset is the projection's unit value divided by the chosen
                    // unit's factor, times the projection's offset. For example, a unit value of
                    // 2, a factor of 4 and a false easting of 1000 give 2 / 4 * 1000 = 500.
                    double falseEasting = ProjectionUnitValueReader.GetValue(projection) / LinearUnitFactorReader.GetFactor(ref unit) * ProjectionFalseEastingReader.GetValue(projection);
                    double falseNorthing = ProjectionUnitValueReader.GetValue(projection) / LinearUnitFactorReader.GetFactor(ref unit) * FalseNorthing.GetValue(projection);
                    string format = StringTable.ReadInternedString(136809);
                    // The argument array size and each slot index are resource constants.
                    // string.Format throws a FormatException if the format string refers to an
                    // index at or beyond the array's length.
                    object[] arguments = new object[ResourceConstants.ReadInt32(91896)];
                    // Both offsets are rounded to constant digit counts before formatting; the
                    // unit name and factor are passed unrounded.
                    arguments[ResourceConstants.ReadInt32(91900)] = Math.Round(falseEasting, ResourceConstants.ReadInt32(91904));
                    arguments[ResourceConstants.ReadInt32(91908)] = Math.Round(falseNorthing, ResourceConstants.ReadInt32(91912));
                    arguments[ResourceConstants.ReadInt32(91916)] = MeasureUnitNameReader.GetName(ref unit);
                    arguments[ResourceConstants.ReadInt32(91920)] = LinearUnitFactorReader.GetFactor(ref unit);
                    string unitDefinition = string.Format(format, arguments);
                    // The unit definition and label are combined with the model's original
                    // projection text, and the result is what gets written.
                    string projectionText = ProjectionUnitReplacer.BuildProjection(ProjectionTextReader.GetProjectionText(model), unitLabel, unitDefinition);
                    // The projection is written while the shapefile is still open inside its using
                    // block. A cancel or an unhandled failure earlier skips this step.
                    ShapeFileProjectionWriter.WriteProjection(shapeFile, projectionText);
                }
                // The explicit close runs only on the normal path; early returns rely on the using
                // block to dispose the window.
                ProgressWindowCloser.Close(progress);
            }
        }
    }

}
