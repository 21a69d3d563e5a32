/*
 * Builds a map legend as a new block definition and inserts one scaled reference to it in model
 * space. The target rectangle comes either from an existing legend frame, whose extents are read
 * before that frame is erased, or from two corners the user picks; the rectangle's top-left corner
 * becomes the insertion point. Inside one transaction the code draws an outer frame, optional grid
 * lines, a title and one row for each enabled block, line and hatch entry. It works in block
 * coordinates that run right and down from the origin, and it tags symbols with legend xdata. A
 * single running row counter is shared by the three entry loops, so blocks fill the first rows,
 * then lines, then hatches. The reference is then moved to the insertion point and scaled so that
 * the legend width matches the target width.
 */
using System.Linq;
using Teigha.Geometry;
using Teigha.DatabaseServices;
using CYLAVIO.ViewModels.Cartography_VMs;
using CYLAVIO.Models.Carto;
using Settings = CYLAVIO.Settings;

namespace Singletons
{
    internal partial class SymbolPlacer
    {
        /// <summary>
        /// Draws the legend described by the view model. It returns early from inside the
        /// transaction's using block, without reaching Commit, when a point or corner prompt ends
        /// with a status other than the expected one, or when the check on the picked corners
        /// fails. Nothing from that run is committed in those cases.
        /// </summary>
        public static void DrawLegend(LegendVM legend)
        {
            // Keeps its default value until the rectangle is known. It is used only for the final
            // placement of the legend reference.
            Point3d insertPoint = new Point3d();
            // The document, database and editor are fetched once. The database backs every
            // transaction below, and the editor serves the prompts and messages.
            var document = SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication());
            var database = DocumentDatabaseGetter.GetDatabase(document);
            var editor = SingletonHolder1052.GetEditor(document);

            // Ensure the legend text style exists
            Settings.TextStyleIds.XSEC_TS_LegendId = ObjectIdResolver.GetObjectId(TextStyleDataFactory.CreateTextStyleData(Settings.TextStyles.tsLegend, StringTable.ReadInternedString(72096), ResourceConstants.ReadInt32(73248) != 0, ResourceConstants.ReadInt32(73252) != 0, ResourceConstants.ReadDouble(73256), ResourceConstants.ReadDouble(73264)));

            // Ensure LYR_Legend layer exists
            DatabaseLayerAdder.EnsureLayer(database, Settings.Layers.LYR_Legend, ResourceConstants.ReadInt32(73272) != 0, (short)ResourceConstants.ReadInt32(73276));

            // Default target size. These values survive only when no frame is found and the corner
            // prompt is not run; in that case the corners also keep their defaults, so the
            // insertion point comes from default points.
            double targetWidth = ResourceConstants.ReadDouble(73280);
            double targetHeight = ResourceConstants.ReadDouble(73288);
            // The two corners of the target rectangle. They are filled either from the old frame's
            // extents or from the user's picks, and the insertion point is derived from them.
            Point3d firstCorner = new Point3d();
            Point3d secondCorner = new Point3d();
            Point3d point;

            // Prepare legend content collections
            var blockEntries = LegendBlockEntriesReader.GetBlockEntries(legend).ToList();
            // Each entry source is copied into a list so it can be counted, searched for maxima
            // and enumerated again without reading the view model a second time.
            var lineEntries = LegendLineEntriesGetter.GetLineEntries(legend).ToList();
            var hatchEntries = LegendHatchEntriesReader.GetHatchEntries(legend).ToList();

            bool pickCorners = LegendFlagReader.ReadFlag(legend);
            // Id of a legend frame from an earlier run. The null id means there is nothing to
            // replace.
            var frameId = LegendFrameIdReader.GetFrameId(legend);

            // Only entries that pass the validity selectors are counted. rowCount drives the
            // legend height and the number of grid separators, while the drawing loops below pick
            // entries with their own enabled or selected checks.
            int blockCount = blockEntries.Where(GroupSelectors.Default.BlockEntryIsValid).Count();
            int lineCount = lineEntries.Where(GroupSelectors.Default.LineEntryIsValid).Count();
            int hatchCount = hatchEntries.Where(GroupSelectors.Default.HatchEntryIsValid).Count();
            int rowCount = blockCount + lineCount + hatchCount;

            // All drawing happens in this one transaction and is committed once near the end.
            var transactionManager = TransactionManagerAccess.GetTransactionManager(database);
            using (var transaction = TransactionStarter.StartTransaction(transactionManager))
            {
                // Open block table and model space
                var blockTable = TransactionObjectOpener.GetObject(transaction, BlockTableIdGetter.GetBlockTableId(database), (OpenMode)ResourceConstants.ReadInt32(73296)) as BlockTable;
                // Model space is opened here and again before the final append, each time with its
                // own configured open mode.
                var modelSpace = TransactionObjectOpener.GetObject(transaction, ModelSpaceIdGetter.GetModelSpaceId(database), (OpenMode)ResourceConstants.ReadInt32(73300)) as BlockTableRecord;

                // Use the extents of an existing legend frame when there is one
                ObjectIdCollection ids = ObjectIdCollectionFactory.CreateIdCollection();
                int addedIndex = ObjectIdCollectionAdder.AddId(ids, frameId);

                // An existing frame supplies the size and position, and is then erased so the new
                // legend takes its place.
                if (ObjectIdInequalityChecker.NotEqual(frameId, NullObjectIdFactory.GetNullId()))
                {
                    // The direct cast requires the frame id to refer to a block reference; any
                    // other entity type throws InvalidCastException.
                    BlockReference frameReference = (BlockReference)TransactionObjectOpener.GetObject(transaction, frameId, (OpenMode)ResourceConstants.ReadInt32(73304));
                    var frameExtents = EntityExtentsReader.GetGeometricExtents(frameReference);
                    point = ExtentsMinPointReader.GetMinPoint(ref frameExtents);
                    var maxX = Point3dPlanarCoordinateReader.GetX(ref point);
                    point = ExtentsMaxPointReader.GetMaxPoint(ref frameExtents);
                    // Width is the absolute difference of the extents' min and max X, and height
                    // below is the same for Y. For example, extents from (10,0) to (110,40) give a
                    // width of 100 and a height of 40.
                    targetWidth = AbsoluteValueCalculator.Abs(maxX - Point3dPlanarCoordinateReader.GetX(ref point));
                    point = ExtentsMinPointReader.GetMinPoint(ref frameExtents);
                    var maxY = Point3dYReader.GetY(ref point);
                    point = ExtentsMaxPointReader.GetMaxPoint(ref frameExtents);
                    targetHeight = AbsoluteValueCalculator.Abs(maxY - Point3dYReader.GetY(ref point));

                    point = ExtentsMinPointReader.GetMinPoint(ref frameExtents);
                    var rightX = Point3dPlanarCoordinateReader.GetX(ref point);
                    point = ExtentsMaxPointReader.GetMaxPoint(ref frameExtents);
                    // firstCorner takes min X and max Y, which is the top-left. secondCorner below
                    // takes max X and min Y, which is the bottom-right. With the extents above
                    // these are (10,40) and (110,0).
                    firstCorner = new Point3d(rightX, Point3dYReader.GetY(ref point), ResourceConstants.ReadDouble(73308));

                    point = ExtentsMaxPointReader.GetMaxPoint(ref frameExtents);
                    var leftX = Point3dPlanarCoordinateReader.GetX(ref point);
                    point = ExtentsMinPointReader.GetMinPoint(ref frameExtents);
                    secondCorner = new Point3d(leftX, Point3dYReader.GetY(ref point), ResourceConstants.ReadDouble(73316));

                    pickCorners = ResourceConstants.ReadInt32(73324) != 0;
                    // Erase needs write access, and the frame was opened with a configured mode,
                    // so it is upgraded first. The refresh then asks for the graphics to be
                    // updated after the erase.
                    DbObjectModificationAccess.UpgradeOpen(frameReference);
                    DbObjectEraser.Erase(frameReference);
                    GraphicsFlushQueuer.Refresh(database);
                }
                else
                {
                    // With no frame, the corner flag is set from a configured value instead.
                    pickCorners = ResourceConstants.ReadInt32(73328) != 0;
                }

                // The interactive pick runs only when the flag equals the configured value.
                // Otherwise the rectangle from the frame, or the defaults, stay in place.
                if ((pickCorners ? 1 : 0) == ResourceConstants.ReadInt32(73332))
                {
                    var pointOptions = PromptPointOptionsFactory.CreatePointOptions(SingletonHolder11812.CreateString(StringTable.ReadInternedString(23821), SlotHolder076.FormatValue(StringTable.ReadInternedString(126693))));
                    var pointResult = EditorPointPrompter.GetPoint(editor, pointOptions);
                    // The first pick is accepted only when its status matches the configured
                    // status value. Otherwise the method returns with the transaction left
                    // uncommitted.
                    if (((int)PromptResultStatusReader.GetDoubleStatus(pointResult) == ResourceConstants.ReadInt32(73336) ? 1 : 0) == ResourceConstants.ReadInt32(73340)) return;
                    firstCorner = PromptPointValueGetter.GetValue(pointResult);
                    // The corner prompt is anchored at the first point, so the second pick is
                    // taken as the opposite corner of a rectangle.
                    var cornerOptions = PromptCornerOptionsFactory.CreateCornerOptions(SingletonHolder11812.CreateString(StringTable.ReadInternedString(23821), SlotHolder076.FormatValue(StringTable.ReadInternedString(125953))), firstCorner);
                    var cornerResult = EditorCornerPrompter.GetCorner(editor, cornerOptions);
                    if (((int)PromptResultStatusReader.GetDoubleStatus(cornerResult) == ResourceConstants.ReadInt32(73344) ? 1 : 0) == ResourceConstants.ReadInt32(73348)) return;
                    secondCorner = PromptPointValueGetter.GetValue(cornerResult);

                    // The X coordinates of the two corners are compared first and then the Y
                    // coordinates. A non-zero result writes a message and returns before anything
                    // is created, so no zero-width or zero-height rectangle is used from this
                    // test.
                    if ((Point3dPlanarCoordinateReader.GetX(ref firstCorner) == Point3dPlanarCoordinateReader.GetX(ref secondCorner) ? ResourceConstants.ReadInt32(73352) : Point3dYReader.GetY(ref firstCorner) == Point3dYReader.GetY(ref secondCorner) ? 1 : 0) != 0)
                    {
                        Holder020.WriteMessage(editor, SingletonHolder11812.CreateString(StringTable.ReadInternedString(23821), SlotHolder076.FormatValue(StringTable.ReadInternedString(125980))));
                        return;
                    }
                    // Width and height are absolute differences, so the order in which the user
                    // picks the corners does not matter.
                    targetWidth = AbsoluteValueCalculator.Abs(Point3dPlanarCoordinateReader.GetX(ref firstCorner) - Point3dPlanarCoordinateReader.GetX(ref secondCorner));
                    targetHeight = AbsoluteValueCalculator.Abs(Point3dYReader.GetY(ref firstCorner) - Point3dYReader.GetY(ref secondCorner));
                }

                // The insertion point is the smaller X and the larger Y of the two corners, which
                // is the rectangle's top-left corner. Picks at (110,0) and (10,40) give (10,40),
                // and picking them the other way round gives the same point.
                Point3dAssigner.Initialize(ref insertPoint, SmallerValuePicker.Min(Point3dPlanarCoordinateReader.GetX(ref firstCorner), Point3dPlanarCoordinateReader.GetX(ref secondCorner)), DoubleMaximumPicker.Max(Point3dYReader.GetY(ref firstCorner), Point3dYReader.GetY(ref secondCorner)), ResourceConstants.ReadDouble(73356));

                // Layout values for the block. headerRows is a multiplier of rowHeight, so the
                // header band ends at Y = -rowHeight * headerRows.
                double headerRows = ResourceConstants.ReadDouble(73364);
                int lineColor = ResourceConstants.ReadInt32(73372);
                double textScale = ResourceConstants.ReadDouble(73376);
                double symbolWidth = ResourceConstants.ReadDouble(73384);
                double rowHeight = ResourceConstants.ReadDouble(73392);

                // Each kind contributes its largest code only when its list count exceeds a
                // configured threshold, and a configured fallback otherwise. This keeps Max from
                // running on an empty list, where it would throw. maxLabel is the largest of the
                // three values.
                int maxBlockLabel = BlockEntryCounter.GetCount(blockEntries) > ResourceConstants.ReadInt32(73400) ? blockEntries.Max(GroupSelectors.Default.BlockEntryCode) : ResourceConstants.ReadInt32(73404);
                int maxLineLabel = LineEntryCounter.GetCount(lineEntries) > ResourceConstants.ReadInt32(73408) ? lineEntries.Max(GroupSelectors.Default.LineEntryCode) : ResourceConstants.ReadInt32(73412);
                int maxHatchLabel = CollectionItemCounter.GetCount(hatchEntries) > ResourceConstants.ReadInt32(73416) ? hatchEntries.Max(GroupSelectors.Default.HatchEntryCode) : ResourceConstants.ReadInt32(73420);
                int maxLabel = IntMaximumPicker.Max(IntMaximumPicker.Max(maxBlockLabel, maxLineLabel), maxHatchLabel);
                double textHeight = ResourceConstants.ReadDouble(73424);
                double symbolLength = ResourceConstants.ReadDouble(73432);

                var ucs = Matrix3d.Identity;
                var entities = EntityListFactory.CreateEntityList();

                // The block width grows with maxLabel and is scaled by textScale. Because the
                // final scale is targetWidth / legendWidth, this value decides how big everything
                // ends up. For example, if legendWidth comes to 50 and targetWidth is 100, the
                // whole block is drawn at twice its size.
                double legendWidth = (symbolWidth + maxLabel * ResourceConstants.ReadDouble(73440)) * textScale;
                // Height grows by one rowHeight for each counted entry, plus a configured number
                // of extra rows.
                double legendHeight = (rowCount + ResourceConstants.ReadInt32(73448)) * rowHeight;
                var legendBlock = BlockTableRecordFactory.CreateBlockRecord();
                var namePrefix = StringTable.ReadInternedString(129465);
                var now = Clock.GetNow();
                var stamp = DateTimeMillisecondReader.GetTimeValue(ref now);
                // The block name is a fixed prefix followed by the text of a time value read from
                // the current clock, so runs at different moments produce different names.
                SymbolRecordNameSetter.SetName(legendBlock, SingletonHolder11812.CreateString(namePrefix, IntegerToStringConverter.ToText(ref stamp)));
                // The block table was opened with a configured mode, and adding a record needs
                // write access.
                DbObjectModificationAccess.UpgradeOpen(blockTable);

                var legendBlockId = BlockRecordIdGetter.Add(blockTable, legendBlock);
                // The new record is added to the block table and then handed to the transaction,
                // so it is committed with everything else.
                EntityAdder.AddToTransaction(transaction, legendBlock, ResourceConstants.ReadInt32(73452) != 0);

                Polyline polyline;

                // Outer frame
                polyline = EmptyPolylineFactory.CreatePolyline();
                // Four vertices form the outer frame. Two of them sit at x = legendWidth and two
                // at y = -legendHeight, so the frame spans the block down and to the right; the
                // remaining coordinates come from configured values.
                PolylineVertexAtIndexAdder.AddVertex(polyline, ResourceConstants.ReadInt32(73456), new Point2d(ResourceConstants.ReadDouble(73460), ResourceConstants.ReadDouble(73468)), ResourceConstants.ReadDouble(73476), ResourceConstants.ReadDouble(73484), ResourceConstants.ReadDouble(73492));
                PolylineVertexAtIndexAdder.AddVertex(polyline, ResourceConstants.ReadInt32(73500), new Point2d(legendWidth, ResourceConstants.ReadDouble(73504)), ResourceConstants.ReadDouble(73512), ResourceConstants.ReadDouble(73520), ResourceConstants.ReadDouble(73528));
                PolylineVertexAtIndexAdder.AddVertex(polyline, ResourceConstants.ReadInt32(73536), new Point2d(legendWidth, -legendHeight), ResourceConstants.ReadDouble(73540), ResourceConstants.ReadDouble(73548), ResourceConstants.ReadDouble(73556));
                PolylineVertexAtIndexAdder.AddVertex(polyline, ResourceConstants.ReadInt32(73564), new Point2d(ResourceConstants.ReadDouble(73568), -legendHeight), ResourceConstants.ReadDouble(73576), ResourceConstants.ReadDouble(73584), ResourceConstants.ReadDouble(73592));
                // The frame is closed, coloured and placed on the legend layer, then appended to
                // the legend block.
                PolylineClosureLinetypeSetter.SetClosed(polyline, ResourceConstants.ReadInt32(73600) != 0);
                EntityColorIndexSetter.SetColorIndex(polyline, ResourceConstants.ReadInt32(73604));
                EntityLayerSetter.SetLayer(polyline, Settings.Layers.LYR_Legend);
                var frameLineId = BlockRecordEntityAppender.AppendEntity(legendBlock, polyline);
                EntityAdder.AddToTransaction(transaction, polyline, ResourceConstants.ReadInt32(73608) != 0);

                // Grid lines
                int row = ResourceConstants.ReadInt32(73612);
                // Grid lines are drawn only when the legend's grid flag is set.
                if (LegendGridFlag.IsGridShown(legend))
                {
                    polyline = EmptyPolylineFactory.CreatePolyline();
                    // A vertical divider at x = symbolWidth runs from the bottom of the header
                    // band to the bottom of the legend, separating the symbol column from the
                    // label column.
                    PolylineVertexAtIndexAdder.AddVertex(polyline, ResourceConstants.ReadInt32(73616), new Point2d(symbolWidth, -rowHeight * headerRows), ResourceConstants.ReadDouble(73620), ResourceConstants.ReadDouble(73628), ResourceConstants.ReadDouble(73636));
                    PolylineVertexAtIndexAdder.AddVertex(polyline, ResourceConstants.ReadInt32(73644), new Point2d(symbolWidth, -legendHeight), ResourceConstants.ReadDouble(73648), ResourceConstants.ReadDouble(73656), ResourceConstants.ReadDouble(73664));
                    EntityColorIndexSetter.SetColorIndex(polyline, lineColor);
                    EntityLayerSetter.SetLayer(polyline, Settings.Layers.LYR_Legend);
                    BlockRecordEntityAppender.AppendEntity(legendBlock, polyline);
                    EntityAdder.AddToTransaction(transaction, polyline, ResourceConstants.ReadInt32(73672) != 0);

                    polyline = EmptyPolylineFactory.CreatePolyline();
                    // A horizontal line across to the right edge closes off the header band.
                    PolylineVertexAtIndexAdder.AddVertex(polyline, ResourceConstants.ReadInt32(73676), new Point2d(ResourceConstants.ReadDouble(73680), -rowHeight * headerRows), ResourceConstants.ReadDouble(73688), ResourceConstants.ReadDouble(73696), ResourceConstants.ReadDouble(73704));
                    PolylineVertexAtIndexAdder.AddVertex(polyline, ResourceConstants.ReadInt32(73712), new Point2d(legendWidth, -rowHeight * headerRows), ResourceConstants.ReadDouble(73716), ResourceConstants.ReadDouble(73724), ResourceConstants.ReadDouble(73732));
                    EntityColorIndexSetter.SetColorIndex(polyline, lineColor);
                    EntityLayerSetter.SetLayer(polyline, Settings.Layers.LYR_Legend);
                    BlockRecordEntityAppender.AppendEntity(legendBlock, polyline);
                    EntityAdder.AddToTransaction(transaction, polyline, ResourceConstants.ReadInt32(73740) != 0);

                    row = ResourceConstants.ReadInt32(73744);

                    // Each pass draws a full-width separator at Y = -rowHeight * headerRows -
                    // rowHeight * row. With rowHeight 10 and headerRows 2, row 1 gives -30 and row
                    // 2 gives -40. The loop stops once row reaches rowCount.
                    while (row < rowCount)
                    {
                        polyline = EmptyPolylineFactory.CreatePolyline();
                        PolylineVertexAtIndexAdder.AddVertex(polyline, ResourceConstants.ReadInt32(73748), new Point2d(ResourceConstants.ReadDouble(73752), -rowHeight * headerRows - rowHeight * row), ResourceConstants.ReadDouble(73760), ResourceConstants.ReadDouble(73768), ResourceConstants.ReadDouble(73776));
                        PolylineVertexAtIndexAdder.AddVertex(polyline, ResourceConstants.ReadInt32(73784), new Point2d(legendWidth, -rowHeight * headerRows - rowHeight * row), ResourceConstants.ReadDouble(73788), ResourceConstants.ReadDouble(73796), ResourceConstants.ReadDouble(73804));
                        EntityColorIndexSetter.SetColorIndex(polyline, lineColor);
                        EntityLayerSetter.SetLayer(polyline, Settings.Layers.LYR_Legend);
                        BlockRecordEntityAppender.AppendEntity(legendBlock, polyline);
                        EntityAdder.AddToTransaction(transaction, polyline, ResourceConstants.ReadInt32(73812) != 0);

                        row += ResourceConstants.ReadInt32(73816);
                    }
                }

                // Title text
                var title = DbTextFactory.Create2();
                // The title uses the legend text style made sure of at the start of the method.
                DbTextStyleIdSetter.SetTextStyle(title, Settings.TextStyleIds.XSEC_TS_LegendId);
                EntityColorIndexSetter.SetColorIndex(title, ResourceConstants.ReadInt32(73820));
                DbTextJustifySetter.SetJustify(title, (AttachmentPoint)ResourceConstants.ReadInt32(73824));
                // The title is placed relative to the legend width and the header band. Like every
                // point in the block, it is given in the block's own coordinates.
                point = new Point3d(legendWidth / ResourceConstants.ReadDouble(73828), -rowHeight * headerRows / ResourceConstants.ReadDouble(73836), ResourceConstants.ReadDouble(73844));
                // ucs is the identity matrix, so this transform and the similar ones below leave
                // points unchanged.
                DbTextPositionSetter.SetPosition(title, Point3dMatrixTransformer.TransformBy(ref point, ucs));
                DbTextStringSetter.SetText(title, SymbolLegendTitleReader.GetTitle(legend));
                DbTextHeightColorSetter.SetHeight(title, ResourceConstants.ReadDouble(73852));
                EntityListAdder.AddEntity(entities, title);
                EntityLayerSetter.SetLayer(title, Settings.Layers.LYR_Legend);
                var titleId = BlockRecordEntityAppender.AppendEntity(legendBlock, title);
                EntityAdder.AddToTransaction(transaction, title, ResourceConstants.ReadInt32(73860) != 0);
                // Alignment is adjusted only after the text has been appended and added to the
                // transaction, so the justification is worked out against the database.
                DbTextAlignmentAdjuster.AdjustAlignment(title, database);

                // Running row index shared by the block, line and hatch loops, in that order. Each
                // entry drawn in one loop pushes the following entries of the later loops down.
                int entryRow = ResourceConstants.ReadInt32(73864);

                // Block symbols
                var blockEnumerator = BlockEntryEnumeratorFactory.GetEnumerator(blockEntries);
                try
                {
                    // The enumerator is passed by ref so that MoveNext and GetCurrent work on the
                    // same struct copy. The finally block disposes it even when the loop throws.
                    while (BlockEntryEnumeratorMover.MoveNext(ref blockEnumerator))
                    {
                        var blockEntry = BlockEntryEnumeratorReader.GetCurrent(ref blockEnumerator);
                        // Only enabled entries are drawn. Skipped entries do not use up a row.
                        if (BlockEntrySelectionChecker.IsEnabled(blockEntry))
                        {
                            try
                            {
                                // The symbol point sits in the symbol column. Its Y follows the
                                // shared row formula: below the header band, down rowHeight for
                                // each entryRow plus a configured offset, then a fraction of
                                // rowHeight. With rowHeight 10 and headerRows 2, the band ends at
                                // -20 and each later row moves the point 10 further down.
                                point = new Point3d(symbolWidth / ResourceConstants.ReadDouble(73868), -rowHeight * headerRows - rowHeight * (entryRow + ResourceConstants.ReadInt32(73876)) - rowHeight / ResourceConstants.ReadDouble(73880), ResourceConstants.ReadDouble(73888));
                                var symbolPoint = Point3dMatrixTransformer.TransformBy(ref point, ucs);
                                // The reference is created at the row point using the entry's
                                // block id. Its extents are read once, before any transform, and
                                // that same untransformed extents value is reused for every
                                // measurement below.
                                var blockReference = BlockReferenceCreator.CreateBlockReference(symbolPoint, BlockEntryIdReader.GetBlockId(blockEntry));
                                var blockExtents = EntityExtentsReader.GetGeometricExtents(blockReference);
                                point = ExtentsMinPointReader.GetMinPoint(ref blockExtents);
                                // The diagonal of the extents later decides whether the symbol is
                                // rescaled.
                                var diagonal = Point3dDistanceMeasurer.DistanceTo(ref point, ExtentsMaxPointReader.GetMaxPoint(ref blockExtents));

                                var blockCenter = ExtentsCenterCalculator.GetCenter(blockExtents);
                                var blockMin = ExtentsMaxPointReader.GetMaxPoint(ref blockExtents);
                                // The offset from the block's extents centre to the row point is
                                // used only in Y below, to centre the symbol vertically on its
                                // row.
                                var offset = Point3dSubtractor.Subtract(symbolPoint, blockCenter);
                                var scale = BlockScaleFactorsReader.GetScaleFactors(blockReference);
                                var scaleX = Scale3dXGetter.GetScaleX(ref scale);
                                var targetSize = ResourceConstants.ReadDouble(73896);
                                point = ExtentsMinPointReader.GetMinPoint(ref blockExtents);
                                var extentsMaxY = Point3dYReader.GetY(ref point);
                                point = ExtentsMaxPointReader.GetMaxPoint(ref blockExtents);
                                // The scale brings the symbol's extents height to targetSize,
                                // multiplied by the reference's X scale and a configured factor.
                                // For example, X scale 1, targetSize 2 and an extents height of 8
                                // give 0.25 times that factor.
                                var scaleFactor = scaleX * (targetSize / AbsoluteValueCalculator.Abs(extentsMaxY - Point3dYReader.GetY(ref point))) * ResourceConstants.ReadDouble(73904);
                                // The move uses the Y of the offset, with configured X and Z
                                // values.
                                EntityMatrixTransformer.TransformBy(blockReference, DisplacementMatrixFactory.Displacement(new Vector3d(ResourceConstants.ReadDouble(73912), Vector3dYReader.GetY(ref offset), ResourceConstants.ReadDouble(73920))));
                                // The scaling is applied only when the diagonal exceeds a
                                // configured threshold, and it is done about symbolPoint so the
                                // row position stays fixed.
                                if (diagonal > ResourceConstants.ReadDouble(73928)) EntityMatrixTransformer.TransformBy(blockReference, ScalingMatrixFactory.Scaling(scaleFactor, symbolPoint));
                                point = ExtentsMinPointReader.GetMinPoint(ref blockExtents);
                                var extentsTop = Point3dYReader.GetY(ref point);
                                point = ExtentsMaxPointReader.GetMaxPoint(ref blockExtents);
                                double blockHeight = AbsoluteValueCalculator.Abs(extentsTop - Point3dYReader.GetY(ref point)) / ResourceConstants.ReadDouble(73936);

                                var blockXData = ResultBufferFactory.CreateResultBuffer();
                                // The xdata starts with the legend application name, followed by
                                // the entry's name, so legend symbols can be recognised later.
                                ResultBufferValueAdder.Add(blockXData, new TypedValue(ResourceConstants.ReadInt32(73944), Settings.XdataApps.xdata_CARTO_LEGEND));
                                ResultBufferValueAdder.Add(blockXData, new TypedValue(ResourceConstants.ReadInt32(73948), BlockEntryNameGetter.GetName(blockEntry)));
                                DbObjectXDataSetter.SetXData(blockReference, blockXData);
                                // The symbol is appended to the legend block definition, not to
                                // model space.
                                var blockReferenceId = BlockRecordEntityAppender.AppendEntity(legendBlock, blockReference);
                                EntityAdder.AddToTransaction(transaction, blockReference, ResourceConstants.ReadInt32(73952) != 0);

                                // Block label
                                var blockLabel = DbTextFactory.Create2();
                                DbTextStyleIdSetter.SetTextStyle(blockLabel, Settings.TextStyleIds.XSEC_TS_LegendId);
                                EntityColorIndexSetter.SetColorIndex(blockLabel, ResourceConstants.ReadInt32(73956));
                                DbTextJustifySetter.SetJustify(blockLabel, (AttachmentPoint)ResourceConstants.ReadInt32(73960));
                                // The label uses the same row formula as the symbol, so the two
                                // line up. Its X is symbolWidth scaled by textScale.
                                point = new Point3d(symbolWidth * textScale, -rowHeight * headerRows - rowHeight * (entryRow + ResourceConstants.ReadInt32(73964)) - rowHeight / ResourceConstants.ReadDouble(73968), ResourceConstants.ReadDouble(73976));
                                DbTextPositionSetter.SetPosition(blockLabel, Point3dMatrixTransformer.TransformBy(ref point, ucs));
                                DbTextStringSetter.SetText(blockLabel, BlockEntryNameGetter.GetName(blockEntry));
                                DbTextHeightColorSetter.SetHeight(blockLabel, textHeight);
                                EntityListAdder.AddEntity(entities, blockLabel);
                                EntityLayerSetter.SetLayer(blockLabel, Settings.Layers.LYR_Legend);
                                var blockLabelId = BlockRecordEntityAppender.AppendEntity(legendBlock, blockLabel);
                                EntityAdder.AddToTransaction(transaction, blockLabel, ResourceConstants.ReadInt32(73984) != 0);
                                DbTextAlignmentAdjuster.AdjustAlignment(blockLabel, database);

                                // Moves to the next row only after the symbol and its label have
                                // been added.
                                entryRow += ResourceConstants.ReadInt32(73988);
                            }
                            catch (Teigha.Runtime.Exception)
                            {
                                // When drawing a block fails, the configured row step is still
                                // applied and the loop goes on, so one bad block does not stop the
                                // others. Entities already appended during that pass stay in the
                                // block.
                                entryRow += ResourceConstants.ReadInt32(73992);
                                continue;
                            }
                        }
                    }
                }
                finally
                {
                    // Releases the block enumerator whether or not the loop ended normally.
                    blockEnumerator.Dispose();
                }

                // Line symbols
                var lineEnumerator = LineEntryEnumeratorFactory.GetEnumerator(lineEntries);
                try
                {
                    // The line enumerator is advanced by ref for the same reason as the block
                    // enumerator.
                    while (ListEnumeratorAdvancer.MoveNext(ref lineEnumerator))
                    {
                        var lineEntry = LegendLineEntryEnumeratorReader.GetCurrent(ref lineEnumerator);
                        if (LegendLineSelectionChecker.IsSelected(lineEntry))
                        {
                            // The sample line starts at a configured fraction of symbolWidth on
                            // the entry's row. It ends symbolLength further along X, plus
                            // configured Y and Z offsets.
                            point = new Point3d(symbolWidth * ResourceConstants.ReadDouble(73996), -rowHeight * headerRows - rowHeight * (entryRow + ResourceConstants.ReadInt32(74004)) - rowHeight / ResourceConstants.ReadDouble(74008), ResourceConstants.ReadDouble(74016));
                            var lineStart = Point3dMatrixTransformer.TransformBy(ref point, ucs);
                            var lineEnd = Point3dVectorAdder.Add(lineStart, new Vector3d(symbolLength, ResourceConstants.ReadDouble(74024), ResourceConstants.ReadDouble(74032)));
                            var line = Point3dLineFactory.CreateLine(lineStart, lineEnd);
                            // When the entry's colour is set by ACI, the colour index is applied;
                            // otherwise the full colour object is copied onto the line.
                            if (ColorByAciChecker.IsSet(LineEntryColorReader.GetColor(lineEntry))) EntityColorIndexSetter.SetColorIndex(line, LineEntryColorIndexReader.GetColorIndex(lineEntry)); else EntityColorSetter.SetColor(line, LineEntryColorReader.GetColor(lineEntry));

                            var lineXData = ResultBufferFactory.CreateResultBuffer();
                            ResultBufferValueAdder.Add(lineXData, new TypedValue(ResourceConstants.ReadInt32(74040), Settings.XdataApps.xdata_CARTO_LEGEND));
                            ResultBufferValueAdder.Add(lineXData, new TypedValue(ResourceConstants.ReadInt32(74044), LegendLineLayerNameGetter.GetName(lineEntry)));
                            // The line xdata holds the legend application name, the entry's layer
                            // name and its description.
                            ResultBufferValueAdder.Add(lineXData, new TypedValue(ResourceConstants.ReadInt32(74048), LineEntryDescriptionReader.GetDescription(lineEntry)));
                            DbObjectXDataSetter.SetXData(line, lineXData);
                            var lineId = BlockRecordEntityAppender.AppendEntity(legendBlock, line);
                            EntityAdder.AddToTransaction(transaction, line, ResourceConstants.ReadInt32(74052) != 0);

                            // A linetype and its scale are applied only when the entry carries a
                            // non-null linetype id. Otherwise the line keeps its default linetype.
                            if (ObjectIdInequalityChecker.NotEqual(LineEntryLinetypeIdGetter.GetLinetypeId(lineEntry), NullObjectIdFactory.GetNullId()))
                            {
                                EntityLinetypeSetter.SetLinetypeScale(line, LineEntryLinetypeScaleReader.GetLinetypeScale(lineEntry));
                                EntityLinetypeIdSetter.SetLinetypeId(line, LineEntryLinetypeIdGetter.GetLinetypeId(lineEntry));
                            }
                            EntityLineWeightSetter.SetLineWeight(line, LineEntryWeightGetter.GetLineWeight(lineEntry));
                            // The layer is set after the line has been appended. This is still
                            // inside the open transaction, so the change is committed with the
                            // rest.
                            EntityLayerSetter.SetLayer(line, Settings.Layers.LYR_Legend);

                            // Label
                            var lineLabel = DbTextFactory.Create2();
                            DbTextStyleIdSetter.SetTextStyle(lineLabel, Settings.TextStyleIds.XSEC_TS_LegendId);
                            EntityColorIndexSetter.SetColorIndex(lineLabel, ResourceConstants.ReadInt32(74056));
                            DbTextJustifySetter.SetJustify(lineLabel, (AttachmentPoint)ResourceConstants.ReadInt32(74060));
                            point = new Point3d(symbolWidth * textScale, -rowHeight * headerRows - rowHeight * (entryRow + ResourceConstants.ReadInt32(74064)) - rowHeight / ResourceConstants.ReadDouble(74068), ResourceConstants.ReadDouble(74076));
                            DbTextPositionSetter.SetPosition(lineLabel, Point3dMatrixTransformer.TransformBy(ref point, ucs));
                            // The label shows the entry's layer name at the same row height as its
                            // sample line.
                            DbTextStringSetter.SetText(lineLabel, LegendLineLayerNameGetter.GetName(lineEntry));
                            DbTextHeightColorSetter.SetHeight(lineLabel, textHeight);
                            EntityListAdder.AddEntity(entities, lineLabel);
                            EntityLayerSetter.SetLayer(lineLabel, Settings.Layers.LYR_Legend);
                            BlockRecordEntityAppender.AppendEntity(legendBlock, lineLabel);
                            EntityAdder.AddToTransaction(transaction, lineLabel, ResourceConstants.ReadInt32(74084) != 0);
                            DbTextAlignmentAdjuster.AdjustAlignment(lineLabel, database);

                            row += ResourceConstants.ReadInt32(74088);
                            // Only selected entries advance the shared row counter.
                            entryRow += ResourceConstants.ReadInt32(74092);
                        }
                    }
                }
                finally
                {
                    lineEnumerator.Dispose();
                }

                // HATCH legend
                var hatchEnumerator = HatchEntryEnumeratorFactory.GetEnumerator(hatchEntries);
                try
                {
                    // The hatch enumerator follows the same by-ref pattern.
                    while (HatchEnumeratorStep.MoveNext(ref hatchEnumerator))
                    {
                        var hatchEntry = HatchEntryEnumeratorCurrentReader.GetCurrent(ref hatchEnumerator);
                        if (HatchEntrySelectionReader.IsSelected(hatchEntry))
                        {
                            // The top-left corner of the hatch swatch uses a configured multiple
                            // of the header band and no fractional row offset, so its Y is worked
                            // out differently from the symbol and label rows.
                            point = new Point3d(symbolWidth * ResourceConstants.ReadDouble(74096), -rowHeight * headerRows * ResourceConstants.ReadDouble(74104) - rowHeight * (entryRow + ResourceConstants.ReadInt32(74112)), ResourceConstants.ReadDouble(74116));
                            var cornerA = Point3dMatrixTransformer.TransformBy(ref point, ucs);
                            var cornerB = Point3dVectorAdder.Add(cornerA, new Vector3d(symbolLength, ResourceConstants.ReadDouble(74124), ResourceConstants.ReadDouble(74132)));
                            // From B the swatch goes down by a configured multiple of rowHeight *
                            // headerRows, then back by symbolLength to D. Together A, B, C and D
                            // form a rectangle.
                            var cornerC = Point3dVectorAdder.Add(cornerB, new Vector3d(ResourceConstants.ReadDouble(74140), -rowHeight * headerRows * ResourceConstants.ReadDouble(74148), ResourceConstants.ReadDouble(74156)));
                            var cornerD = Point3dVectorAdder.Add(cornerC, new Vector3d(-symbolLength, ResourceConstants.ReadDouble(74164), ResourceConstants.ReadDouble(74172)));

                            polyline = EmptyPolylineFactory.CreatePolyline();
                            // The polyline vertices take only X and Y from each corner, so their Z
                            // values are dropped.
                            PolylineVertexAtIndexAdder.AddVertex(polyline, ResourceConstants.ReadInt32(74180), new Point2d(Point3dPlanarCoordinateReader.GetX(ref cornerA), Point3dYReader.GetY(ref cornerA)), ResourceConstants.ReadDouble(74184), ResourceConstants.ReadDouble(74192), ResourceConstants.ReadDouble(74200));
                            PolylineVertexAtIndexAdder.AddVertex(polyline, ResourceConstants.ReadInt32(74208), new Point2d(Point3dPlanarCoordinateReader.GetX(ref cornerB), Point3dYReader.GetY(ref cornerB)), ResourceConstants.ReadDouble(74212), ResourceConstants.ReadDouble(74220), ResourceConstants.ReadDouble(74228));
                            PolylineVertexAtIndexAdder.AddVertex(polyline, ResourceConstants.ReadInt32(74236), new Point2d(Point3dPlanarCoordinateReader.GetX(ref cornerC), Point3dYReader.GetY(ref cornerC)), ResourceConstants.ReadDouble(74240), ResourceConstants.ReadDouble(74248), ResourceConstants.ReadDouble(74256));
                            PolylineVertexAtIndexAdder.AddVertex(polyline, ResourceConstants.ReadInt32(74264), new Point2d(Point3dPlanarCoordinateReader.GetX(ref cornerD), Point3dYReader.GetY(ref cornerD)), ResourceConstants.ReadDouble(74268), ResourceConstants.ReadDouble(74276), ResourceConstants.ReadDouble(74284));
                            var outlineId = BlockRecordEntityAppender.AppendEntity(legendBlock, polyline);
                            EntityAdder.AddToTransaction(transaction, polyline, ResourceConstants.ReadInt32(74292) != 0);
                            // The boundary is closed after it is appended. Unlike the other items,
                            // it takes its layer and colour from the hatch entry rather than from
                            // the legend layer.
                            PolylineClosureLinetypeSetter.SetClosed(polyline, ResourceConstants.ReadInt32(74296) != 0);
                            EntityLayerSetter.SetLayer(polyline, HatchEntryLayerGetter.GetLayer(hatchEntry));
                            EntityColorIndexSetter.SetColorIndex(polyline, HatchEntryColorIndexReader.GetColorIndex(hatchEntry));

                            var hatchXData = ResultBufferFactory.CreateResultBuffer();
                            ResultBufferValueAdder.Add(hatchXData, new TypedValue(ResourceConstants.ReadInt32(74300), Settings.XdataApps.xdata_CARTO_LEGEND));
                            ResultBufferValueAdder.Add(hatchXData, new TypedValue(ResourceConstants.ReadInt32(74304), HatchEntryNameGetter.GetName(hatchEntry)));
                            // The hatch is built from the boundary polyline together with the
                            // entry, the legend block's id and the xdata prepared above.
                            var hatch = LegendHatchCreator.CreateHatch(polyline, ResourceConstants.ReadInt32(74308) != 0, hatchEntry, DbObjectIdReader.GetObjectId(legendBlock), hatchXData);

                            // Label
                            var hatchLabel = DbTextFactory.Create2();
                            DbTextStyleIdSetter.SetTextStyle(hatchLabel, Settings.TextStyleIds.XSEC_TS_LegendId);
                            EntityColorIndexSetter.SetColorIndex(hatchLabel, ResourceConstants.ReadInt32(74312));
                            DbTextJustifySetter.SetJustify(hatchLabel, (AttachmentPoint)ResourceConstants.ReadInt32(74316));
                            // The hatch label uses the same row formula as the block and line
                            // labels.
                            point = new Point3d(symbolWidth * textScale, -rowHeight * headerRows - rowHeight * (entryRow + ResourceConstants.ReadInt32(74320)) - rowHeight / ResourceConstants.ReadDouble(74324), ResourceConstants.ReadDouble(74332));
                            DbTextPositionSetter.SetPosition(hatchLabel, Point3dMatrixTransformer.TransformBy(ref point, ucs));
                            DbTextStringSetter.SetText(hatchLabel, HatchEntryNameGetter.GetName(hatchEntry));
                            DbTextHeightColorSetter.SetHeight(hatchLabel, textHeight);
                            EntityListAdder.AddEntity(entities, hatchLabel);
                            EntityLayerSetter.SetLayer(hatchLabel, Settings.Layers.LYR_Legend);
                            BlockRecordEntityAppender.AppendEntity(legendBlock, hatchLabel);
                            EntityAdder.AddToTransaction(transaction, hatchLabel, ResourceConstants.ReadInt32(74340) != 0);
                            DbTextAlignmentAdjuster.AdjustAlignment(hatchLabel, database);

                            // The counter advances only for selected hatch entries.
                            entryRow += ResourceConstants.ReadInt32(74344);
                        }
                    }
                }
                finally
                {
                    hatchEnumerator.Dispose();
                }

                // Model space is opened again here, and the final reference is appended through
                // this object.
                var modelSpaceRecord = (BlockTableRecord)TransactionObjectOpener.GetObject(transaction, ModelSpaceIdGetter.GetModelSpaceId(database), (OpenMode)ResourceConstants.ReadInt32(74348));

                try
                {
                    // The reference is created at the origin and moved by insertPoint minus the
                    // origin, so the block's origin lands on insertPoint. Scaling about
                    // insertPoint then keeps that point fixed.
                    var legendReference = BlockReferenceCreator.CreateBlockReference(OriginMappingAndClockFactory.GetOrigin(), legendBlockId);
                    // Only the width decides the scale, and the height follows the same factor. A
                    // legendWidth of 50, a legendHeight of 30 and a targetWidth of 100 give a
                    // scale of 2 and a final height of 60, whatever targetHeight is.
                    var scale = targetWidth / legendWidth;
                    EntityMatrixTransformer.TransformBy(legendReference, DisplacementMatrixFactory.Displacement(Point3dSubtractor.Subtract(insertPoint, OriginMappingAndClockFactory.GetOrigin())));
                    EntityMatrixTransformer.TransformBy(legendReference, ScalingMatrixFactory.Scaling(scale, insertPoint));
                    var legendReferenceId = BlockRecordEntityAppender.AppendEntity(modelSpaceRecord, legendReference);
                    var legendXData = ResultBufferFactory.CreateResultBuffer();
                    ResultBufferValueAdder.Add(legendXData, new TypedValue(ResourceConstants.ReadInt32(74352), Settings.XdataApps.xdata_CARTO_LEGEND));
                    ResultBufferValueAdder.Add(legendXData, new TypedValue(ResourceConstants.ReadInt32(74356), SymbolLegendTitleReader.GetTitle(legend)));
                    // The third xdata value records whether the grid was drawn, as one of two
                    // stored strings.
                    ResultBufferValueAdder.Add(legendXData, new TypedValue(ResourceConstants.ReadInt32(74360), (LegendGridFlag.IsGridShown(legend) ? StringTable.ReadInternedString(29082) : StringTable.ReadInternedString(24620))));
                    DbObjectXDataSetter.SetXData(legendReference, legendXData);
                    EntityAdder.AddToTransaction(transaction, legendReference, ResourceConstants.ReadInt32(74364) != 0);
                }
                catch (Teigha.Runtime.Exception ex)
                {
                    // A platform error during insertion is only reported. Execution still reaches
                    // Commit, so the block definition is kept even if no reference was inserted.
                    Holder020.WriteMessage(editor, ExceptionMessageReader.GetExceptionMessage(ex));
                }

                // Commits the block definition, its contents and the reference together, along
                // with any erase of an old frame.
                TransactionCommitter.Commit(transaction);
            }

            // A second transaction opens the block table with a configured mode and commits. It is
            // disposed in the finally block whether or not that open succeeds.
            var verifyTransaction = TransactionStarter.StartTransaction(TransactionManagerAccess.GetTransactionManager(database));
            try
            {
                var verifyTable = (BlockTable)TransactionObjectOpener.GetObject(verifyTransaction, BlockTableIdGetter.GetBlockTableId(database), (OpenMode)ResourceConstants.ReadInt32(74368));
                TransactionCommitter.Commit(verifyTransaction);
            }
            finally
            {
                if (verifyTransaction != null) ResourceDisposeInvoker.Dispose2(verifyTransaction);
            }
        }
    }
}
