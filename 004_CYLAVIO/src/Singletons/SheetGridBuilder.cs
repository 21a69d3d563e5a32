/*
 * Builds drawing entities for a cartographic sheet atlas: grid lines, edge ticks and coordinate
 * labels for one sheet's viewport frame, sheet outlines with number text in model space, and small
 * index-plan grids of sheet numbers. Most tuning values (loop starts and steps, vector components,
 * colour indices, divisors, flags, typed-value codes) are read from ResourceConstants by key, so
 * their magnitudes are not visible here. Atlas methods turn paper size into a model-space sheet
 * footprint by dividing it by a constant over the map scale. They hand that footprint, the
 * boundary corners and the boundary id to CartoSheetGridBuilder, then walk the returned
 * two-dimensional sheet array and skip null cells. Methods that write to the drawing open model
 * space inside one transaction and finish it only after every cell is handled, while the
 * list-returning methods leave appending their entities to the caller.
 */
using System;
using System.Collections.Generic;
using LanlaZa.EditorInput;
using LanlaZa.ApplicationServices;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.Runtime;
using Teigha.Colors;

using CYLAVIO.Settings;

using CYLAVIO.ViewModels.Cartography_VMs;

using CYLAVIO.Models.Carto;


namespace Singletons
{
    internal partial class SheetGridBuilder
    {
        /// <summary>
        /// Returns unattached entities for one sheet. When the grid flag is set it adds vertical
        /// and horizontal lines across the viewport frame on GridLinesLayer. When label placement
        /// is set it adds ticks on LabelsTickLayer plus value text on LabelsLayer along each
        /// enabled edge. Positions are measured from the frame stored in labelSettings, while the
        /// grid values are snapped against the sheet's own lower-left corner, so both inputs must
        /// describe the same sheet and scale. tickLength is in frame units, and each edge applies
        /// its own sign so ticks point away from the frame.
        /// </summary>
        public static List<Entity> BuildSheetGridAndLabels(LabelSettings labelSettings, double scale, CartoSheet sheet, double tickLength = 0.6)
        {
            List<Entity> list = new List<Entity>();
            double lonSpacing = LabelLongitudeSpacingReader.GetLongitudeSpacing(labelSettings);//longitude spacing between gridlines in Decimal Degrees
            // Latitude spacing drives the horizontal lines and the left and right labels, and is
            // snapped against the sheet's Y coordinate in the same way longitude spacing is
            // snapped against X.
            double latSpacing = LabelLatitudeSpacingReader.GetLatitudeSpacing(labelSettings);
            double texSpacing = GridLabelTextHeightReader.GetTextHeight(labelSettings);
            // The frame corners come from the viewport width, height and centre in labelSettings:
            // point (lower left) anchors the bottom and left edges, point3 (lower right) the right
            // edge and point4 (upper left) the top edge.
            Point3d point = SheetLowerLeftCalculator.Create(LabelViewportWidthReader.GetWidth(labelSettings), SheetViewportHeightGetter.GetHeight(labelSettings), LabelViewportCenterGetter.GetValue(labelSettings));
            Point3d point2 = UpperRightCornerCalculator.Create(LabelViewportWidthReader.GetWidth(labelSettings), SheetViewportHeightGetter.GetHeight(labelSettings), LabelViewportCenterGetter.GetValue(labelSettings));
            Point3d point3 = LowerRightCornerCalculator.Create(LabelViewportWidthReader.GetWidth(labelSettings), SheetViewportHeightGetter.GetHeight(labelSettings), LabelViewportCenterGetter.GetValue(labelSettings));
            Point3d point4 = UpperLeftCornerCalculator.Create(LabelViewportWidthReader.GetWidth(labelSettings), SheetViewportHeightGetter.GetHeight(labelSettings), LabelViewportCenterGetter.GetValue(labelSettings));
            double unitSize = ResourceConstants.ReadDouble(87332) / scale;
            double scaledWidth = LabelViewportWidthReader.GetWidth(labelSettings) / scale;
            double scaledHeight = SheetViewportHeightGetter.GetHeight(labelSettings) / scale;
            double widthRatio = LabelViewportWidthReader.GetWidth(labelSettings) / scaledWidth;
            // pt is the sheet's lower-left corner in sheet coordinates; it is the only corner that
            // feeds the snapped start values, so label values follow the sheet while the geometry
            // follows the frame.
            Point3d pt = SheetLowerLeftCalculator.Create(CartoSheetWidthGetter.GetValue(sheet), CartoSheetYReader.GetValue(sheet), CartoSheetCenterGetter.GetValue(sheet));
            Point3d pt2 = UpperRightCornerCalculator.Create(CartoSheetWidthGetter.GetValue(sheet), CartoSheetYReader.GetValue(sheet), CartoSheetCenterGetter.GetValue(sheet));
            Point3d pt3 = LowerRightCornerCalculator.Create(CartoSheetWidthGetter.GetValue(sheet), CartoSheetYReader.GetValue(sheet), CartoSheetCenterGetter.GetValue(sheet));
            Point3d pt4 = UpperLeftCornerCalculator.Create(CartoSheetWidthGetter.GetValue(sheet), CartoSheetYReader.GetValue(sheet), CartoSheetCenterGetter.GetValue(sheet));
            if (SheetGridLinesFlagReader.IsEnabled(labelSettings))
            {
                // start is the grid value GridCeilingSnapper returns for the sheet's left X at
                // lonSpacing; the gap between it and the sheet edge is multiplied by scale so it
                // becomes a distance along the frame, the same conversion applied to the spacing
                // in each step.
                double start = GridCeilingSnapper.SnapToGrid(Point3dPlanarCoordinateReader.GetX(ref pt), lonSpacing);
                double offset = (start - Point3dPlanarCoordinateReader.GetX(ref pt)) * scale;
                // Number of lines that fit after the offset: frame width 180, offset 6, lonSpacing
                // 0.5 and scale 40 give (180 − 6) / 20 = 8.7, which Math.Round makes 9. Math.Round
                // rounds halves to even, so 8.5 would give 8.
                int count = Convert.ToInt32(Math.Round((LabelViewportWidthReader.GetWidth(labelSettings) - offset) / (lonSpacing * scale)));
                // Loop start and step come from ResourceConstants; each pass places a line at
                // offset plus i steps of the scaled spacing from the frame's left edge.
                for (int i = ResourceConstants.ReadInt32(87340); i < count; i += ResourceConstants.ReadInt32(87380))
                {
                    Point3d point5 = Point3dVectorAdder.Add(point, new Vector3d(offset + (double)i * (lonSpacing * scale), ResourceConstants.ReadDouble(87344), ResourceConstants.ReadDouble(87352)));
                    // Each vertical line rises from the bottom edge by the full frame height, so
                    // it spans the frame wherever its grid value falls.
                    Point3d pt5 = Point3dVectorAdder.Add(point5, new Vector3d(ResourceConstants.ReadDouble(87360), SheetViewportHeightGetter.GetHeight(labelSettings), ResourceConstants.ReadDouble(87368)));
                    Line line = Point3dLineFactory.CreateLine(point5, pt5);
                    EntityLayerSetter.SetLayer(line, Layers.GridLinesLayer);
                    EntityColorIndexSetter.SetColorIndex(line, ResourceConstants.ReadInt32(87376));
                    EntityListAdder.AddEntity(list, line);
                    start += lonSpacing;
                }
                // The horizontal pass repeats the snap, offset and count on Y with latSpacing and
                // the frame height; start and offset are reassigned here, so nothing carries over
                // from the vertical pass.
                start = GridCeilingSnapper.SnapToGrid(Point3dYReader.GetY(ref pt), latSpacing);
                offset = (start - Point3dYReader.GetY(ref pt)) * scale;
                count = Convert.ToInt32(Math.Round((SheetViewportHeightGetter.GetHeight(labelSettings) - offset) / (latSpacing * scale)));
                double value = start;
                for (int j = ResourceConstants.ReadInt32(87384); j < count; j += ResourceConstants.ReadInt32(87424))
                {
                    Point3d point6 = Point3dVectorAdder.Add(point, new Vector3d(ResourceConstants.ReadDouble(87388), offset + (double)j * (latSpacing * scale), ResourceConstants.ReadDouble(87396)));
                    // Each horizontal line starts on the frame's left edge and runs the full frame
                    // width.
                    Point3d pt7 = Point3dVectorAdder.Add(point6, new Vector3d(LabelViewportWidthReader.GetWidth(labelSettings), ResourceConstants.ReadDouble(87404), ResourceConstants.ReadDouble(87412)));
                    Line line2 = Point3dLineFactory.CreateLine(point6, pt7);
                    EntityLayerSetter.SetLayer(line2, Layers.GridLinesLayer);
                    EntityColorIndexSetter.SetColorIndex(line2, ResourceConstants.ReadInt32(87420));
                    EntityListAdder.AddEntity(list, line2);
                    value += latSpacing;
                }
            }
            // Labels are gated twice, first by the overall placement flag and then by one flag per
            // edge. Each edge recomputes its own start, offset and count, so any single edge can
            // be enabled without the others or the grid-line pass.
            if (LabelPlacementChecker.IsEnabled(labelSettings))
            {
                if (GridBottomLabelFlagReader.IsEnabled(labelSettings))
                {
                    double start = GridCeilingSnapper.SnapToGrid(Point3dPlanarCoordinateReader.GetX(ref pt), lonSpacing);
                    double offset = (start - Point3dPlanarCoordinateReader.GetX(ref pt)) * scale;
                    int count = Convert.ToInt32(Math.Round((LabelViewportWidthReader.GetWidth(labelSettings) - offset) / (lonSpacing * scale)));
                    // value starts at the snapped grid value and is advanced by lonSpacing after
                    // each label, so the text shows sheet coordinates while the tick is placed at
                    // a frame position.
                    double value = start;
                    for (int k = ResourceConstants.ReadInt32(87428); k < count; k += ResourceConstants.ReadInt32(87480))
                    {
                        Point3d point7 = Point3dVectorAdder.Add(point, new Vector3d(offset + (double)k * (lonSpacing * scale), ResourceConstants.ReadDouble(87432), ResourceConstants.ReadDouble(87440)));
                        // The bottom tick runs from the bottom edge downward by tickLength. Its
                        // outer end pt6 is also the text anchor, with the attachment point cast
                        // from a constant.
                        Point3d pt6 = Point3dVectorAdder.Add(point7, new Vector3d(ResourceConstants.ReadDouble(87448), 0.0 - tickLength, ResourceConstants.ReadDouble(87456)));
                        Line line3 = Point3dLineFactory.CreateLine(point7, pt6);
                        EntityLayerSetter.SetLayer(line3, Layers.LabelsTickLayer);
                        EntityColorIndexSetter.SetColorIndex(line3, ResourceConstants.ReadInt32(87464));
                        EntityListAdder.AddEntity(list, line3);
                        // Text height and decimal count are read from labelSettings for every
                        // label, so both must be set before this method runs.
                        EntityListAdder.AddEntity(list, ValueLabelTextFactory.CreateLabel(value, GridLabelTextHeightReader.GetTextHeight(labelSettings), ResourceConstants.ReadDouble(87468), Layers.LabelsLayer, pt6, LabelDecimalCountReader.GetValue(labelSettings), (AttachmentPoint)ResourceConstants.ReadInt32(87476)));
                        value += lonSpacing;
                    }
                }
                if (SheetLeftLabelChecker.IsEnabled(labelSettings))
                {
                    // Left labels reuse the horizontal-line arithmetic on Y and are anchored on
                    // the left edge.
                    double start = GridCeilingSnapper.SnapToGrid(Point3dYReader.GetY(ref pt), latSpacing);
                    double offset = (start - Point3dYReader.GetY(ref pt)) * scale;
                    int count = Convert.ToInt32(Math.Round((SheetViewportHeightGetter.GetHeight(labelSettings) - offset) / (latSpacing * scale)));
                    double value = start;
                    for (int l = ResourceConstants.ReadInt32(87484); l < count; l += ResourceConstants.ReadInt32(87536))
                    {
                        Point3d point8 = Point3dVectorAdder.Add(point, new Vector3d(ResourceConstants.ReadDouble(87488), offset + (double)l * (latSpacing * scale), ResourceConstants.ReadDouble(87496)));
                        // Negating tickLength puts the tick outside the left edge; passing a
                        // negative tickLength would turn it into the frame instead.
                        Point3d pt8 = Point3dVectorAdder.Add(point8, new Vector3d(0.0 - tickLength, ResourceConstants.ReadDouble(87504), ResourceConstants.ReadDouble(87512)));
                        Line line4 = Point3dLineFactory.CreateLine(point8, pt8);
                        EntityLayerSetter.SetLayer(line4, Layers.LabelsTickLayer);
                        EntityColorIndexSetter.SetColorIndex(line4, ResourceConstants.ReadInt32(87520));
                        EntityListAdder.AddEntity(list, line4);
                        EntityListAdder.AddEntity(list, ValueLabelTextFactory.CreateLabel(value, GridLabelTextHeightReader.GetTextHeight(labelSettings), ResourceConstants.ReadDouble(87524), Layers.LabelsLayer, pt8, LabelDecimalCountReader.GetValue(labelSettings), (AttachmentPoint)ResourceConstants.ReadInt32(87532)));
                        value += latSpacing;
                    }
                }
                if (GridRightLabelFlagReader.IsEnabled(labelSettings))
                {
                    // Right labels use the same Y positions as the left ones, but start from
                    // point3, the lower-right corner, and the tick extends by +tickLength in X.
                    double start = GridCeilingSnapper.SnapToGrid(Point3dYReader.GetY(ref pt), latSpacing);
                    double offset = (start - Point3dYReader.GetY(ref pt)) * scale;
                    int count = Convert.ToInt32(Math.Round((SheetViewportHeightGetter.GetHeight(labelSettings) - offset) / (latSpacing * scale)));
                    double value = start;
                    for (int m = ResourceConstants.ReadInt32(87540); m < count; m += ResourceConstants.ReadInt32(87592))
                    {
                        Point3d point9 = Point3dVectorAdder.Add(point3, new Vector3d(ResourceConstants.ReadDouble(87544), offset + (double)m * (latSpacing * scale), ResourceConstants.ReadDouble(87552)));
                        Point3d pt9 = Point3dVectorAdder.Add(point9, new Vector3d(tickLength, ResourceConstants.ReadDouble(87560), ResourceConstants.ReadDouble(87568)));
                        Line line5 = Point3dLineFactory.CreateLine(point9, pt9);
                        EntityLayerSetter.SetLayer(line5, Layers.LabelsTickLayer);
                        EntityColorIndexSetter.SetColorIndex(line5, ResourceConstants.ReadInt32(87576));
                        EntityListAdder.AddEntity(list, line5);
                        EntityListAdder.AddEntity(list, ValueLabelTextFactory.CreateLabel(value, GridLabelTextHeightReader.GetTextHeight(labelSettings), ResourceConstants.ReadDouble(87580), Layers.LabelsLayer, pt9, LabelDecimalCountReader.GetValue(labelSettings), (AttachmentPoint)ResourceConstants.ReadInt32(87588)));
                        value += latSpacing;
                    }
                }
                if (LabelTopPlacementChecker.IsEnabled(labelSettings))
                {
                    // Top labels mirror the bottom ones along X but are anchored on point4, the
                    // upper-left corner, with ticks rising by tickLength.
                    double start = GridCeilingSnapper.SnapToGrid(Point3dPlanarCoordinateReader.GetX(ref pt), lonSpacing);
                    double offset = (start - Point3dPlanarCoordinateReader.GetX(ref pt)) * scale;
                    int count = Convert.ToInt32(Math.Round((LabelViewportWidthReader.GetWidth(labelSettings) - offset) / (lonSpacing * scale)));
                    double value = start;
                    for (int n = ResourceConstants.ReadInt32(87596); n < count; n += ResourceConstants.ReadInt32(87648))
                    {
                        Point3d point10 = Point3dVectorAdder.Add(point4, new Vector3d(offset + (double)n * (lonSpacing * scale), ResourceConstants.ReadDouble(87600), ResourceConstants.ReadDouble(87608)));
                        Point3d pt10 = Point3dVectorAdder.Add(point10, new Vector3d(ResourceConstants.ReadDouble(87616), tickLength, ResourceConstants.ReadDouble(87624)));
                        Line line6 = Point3dLineFactory.CreateLine(point10, pt10);
                        EntityLayerSetter.SetLayer(line6, Layers.LabelsTickLayer);
                        EntityColorIndexSetter.SetColorIndex(line6, ResourceConstants.ReadInt32(87632));
                        EntityListAdder.AddEntity(list, line6);
                        EntityListAdder.AddEntity(list, ValueLabelTextFactory.CreateLabel(value, GridLabelTextHeightReader.GetTextHeight(labelSettings), ResourceConstants.ReadDouble(87636), Layers.LabelsLayer, pt10, LabelDecimalCountReader.GetValue(labelSettings), (AttachmentPoint)ResourceConstants.ReadInt32(87644)));
                        value += lonSpacing;
                    }
                }
            }
            // The list is empty when both flags are off or every count is at or below its loop's
            // start value.
            return list;
        }
        /// <summary>
        /// Opens the polyline in the working database read-only and turns the max and min points of
        /// its extents into a TBLR, taking top and bottom from their Y values. The id must refer to
        /// a Polyline or the cast throws InvalidCastException. The transaction is disposed without
        /// a commit, which is harmless because nothing is modified.
        /// </summary>
        public static TBLR GetPolylineBounds(ObjectId polylineId)
        {
            Database database = WorkingDatabaseGetter.GetDatabase();
            TBLR result = default;
            TblrBoundsInitializer.Initialize(ref result, ResourceConstants.ReadDouble(87652), ResourceConstants.ReadDouble(87660), ResourceConstants.ReadDouble(87668), ResourceConstants.ReadDouble(87676));
            using (Transaction transaction = TransactionStarter.StartTransaction(TransactionManagerAccess.GetTransactionManager(database)))
            {
                Polyline polyline = (Polyline)TransactionObjectOpener.GetObject(transaction, polylineId, OpenMode.ForRead);
                Extents3d extents = EntityExtentsReader.GetExtents(polyline);
                Point3d point = ExtentsMaxPointReader.GetCorner(ref extents);
                double top = Point3dYReader.GetY(ref point);
                point = ExtentsMinPointReader.GetMinPoint(ref extents);
                double bottom = Point3dYReader.GetY(ref point);
                point = ExtentsMinPointReader.GetMinPoint(ref extents);
                double right = Point3dPlanarCoordinateReader.GetX(ref point);
                point = ExtentsMaxPointReader.GetCorner(ref extents);
                double left = Point3dPlanarCoordinateReader.GetX(ref point);
                result = new TBLR(top, bottom, right, left);
            }
            return result;
        }
        /// <summary>
        /// Reads the viewport inside a transaction and returns its ViewHeight divided by its paper
        /// Height. The id must refer to a Viewport or the cast throws.
        /// </summary>
        public static double GetViewportScale(ObjectId viewportId)
        {
            double scale = ResourceConstants.ReadDouble(87688);
            Document document = SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication());
            Database database = DocumentDatabaseGetter.GetDatabase(document);
            Editor editor = SingletonHolder1052.GetEditor(document);
            using (Transaction transaction = TransactionStarter.StartTransaction(TransactionManagerAccess.GetTransactionManager(database)))
            {
                Viewport viewport = (Viewport)TransactionObjectOpener.GetObject(transaction, viewportId, OpenMode.ForRead);
                Point3d centerPoint = ViewportCenterPointReader.GetCenterPoint(viewport);
                double height = ViewportHeightReader.GetHeight(viewport);
                double width = ViewportWidthGetter.GetWidth(viewport);
                double viewHeight = ViewportViewHeightReader.GetViewHeight(viewport);
                // A viewport 100 units tall showing 5000 model units gives 50; a zero Height gives
                // infinity or NaN because the division is done in double.
                scale = viewHeight / height;
                TransactionCommitter.Commit(transaction);
            }
            return scale;
        }
        /// <summary>
        /// Builds the boundary's lower-left and upper-right corners from bounds, then derives the
        /// height span as top minus bottom and the width span as right minus left.
        /// </summary>
        public static double ComputeSheetScaleFactor(TBLR bounds, double paperHeight, double paperWidth, int rows, int columns)
        {
            double num = ResourceConstants.ReadDouble(87700);
            Point3d left = default;
            Point3dAssigner.Initialize(ref left, bounds.left, bounds.bottom, ResourceConstants.ReadDouble(87708));
            Point3d point = default;
            Point3dAssigner.Initialize(ref point, bounds.right, bounds.top, ResourceConstants.ReadDouble(87716));
            Point2d point2 = default;
            Point2dAssigner.Initialize(ref point2, Point3dPlanarCoordinateReader.GetX(ref left), Point3dYReader.GetY(ref point));
            double heightSpan = Point2dXYAccessor.GetY(ref point2) - Point3dYReader.GetY(ref left);
            double widthSpan = Point3dPlanarCoordinateReader.GetX(ref point) - Point2dCoordinateReader.GetX(ref point2);
            double rowHeight = heightSpan / (double)rows;
            double columnWidth = widthSpan / (double)columns;
            double ratio = paperWidth / paperHeight;
            // The factor is one column's width divided by the paper aspect ratio and then by the
            // paper width, which equals columnWidth × paperHeight / paperWidth². For example, a
            // width span of 3000 over 3 columns gives 1000, and paper 400 wide by 200 high gives a
            // ratio of 2, so the factor is 1000 / 2 / 400 = 1.25. Zero columns makes columnWidth
            // infinite through double division.
            double factor = columnWidth / ratio / paperWidth;
            num = factor;
            return num;
        }
        /// <summary>
        /// Converts paper size to a model-space sheet footprint and asks SheetCountCalculator for
        /// counts over the boundary corners and boundary object. One entry of the returned list,
        /// picked by a constant index, is returned after the int cast truncates it toward zero.
        /// </summary>
        public static int CountSheetsInArea(TBLR bounds, double paperHeight, double paperWidth, double mapScale, ObjectId boundaryId)
        {
            Point3d left = default;
            Point3dAssigner.Initialize(ref left, bounds.left, bounds.bottom, ResourceConstants.ReadDouble(87724));
            Point3d right = default;
            Point3dAssigner.Initialize(ref right, bounds.right, bounds.top, ResourceConstants.ReadDouble(87732));
            double num = ResourceConstants.ReadDouble(87740) / mapScale;
            // num is a constant divided by mapScale, so width equals paperWidth × mapScale / that
            // constant; doubling mapScale halves num and doubles the footprint in both directions.
            double width = paperWidth / num;
            double height = paperHeight / num;
            List<double> list = SheetCountCalculator.ComputeSheetCounts(left, right, width, height, boundaryId);
            return (int)DoubleListItemGetter.GetAt(list, ResourceConstants.ReadInt32(87748));
        }
        /// <summary>
        /// Redraws the atlas's sheets in model space. It writes a host system variable, removes
        /// sheets previously drawn under the atlas name, sets up a layer named from sheetId and
        /// computes the sheet grid. Then, in one transaction, it appends each sheet's outline and
        /// number text and tags both with XData identifying the atlas.
        /// </summary>
        public static void DrawAtlasSheets(DdAtlasVM atlasVM, TBLR bounds, double paperHeight, double paperWidth, Point3d insertPoint, double mapScale, string title, ObjectId boundaryId, LabelSettings labelSettings)
        {
            Document document = SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication());
            Database database = DocumentDatabaseGetter.GetDatabase(document);
            Editor editor = SingletonHolder1052.GetEditor(document);
            // The XData application name is registered before any XData is attached, since the
            // database rejects XData whose application name has no RegApp table entry.
            RegAppEnsurer.RegisterApp(XdataApps.AtlasAppName);
            string sheetId;
            Point3d insertPoint2;
            double paperHeight2;
            double paperWidth2;
            double num;
            double width;
            double height;
            Point3d pt = default;
            Point3d pt2 = default;
            List<CartoSheet> sheetList;
            CartoSheet[,] array;
            List<Handle> list;
            // This lock covers only the system variable write; the drawing pass below takes its
            // own lock.
            using (DocumentLocker.LockDocument(document))
            {
                HostSystemVariableWriter.Write(StringTable.ReadInternedString(118976), StringTable.ReadInternedString(24217));
            }
            SheetDrawingHelper.RemoveSheets(DdAtlasNameGetter.GetName(atlasVM));
            // sheetId combines an interned string with the atlas name and passes the result
            // through TextTrimmer.Sanitize. The same value names the layer set up next and is
            // stored on every CartoSheet drawn.
            sheetId = TextTrimmer.Sanitize(SingletonHolder11812.CreateString(StringTable.ReadInternedString(134020), DdAtlasNameGetter.GetName(atlasVM)));
            ColoredLayerCreator.Setup(database, sheetId, ResourceConstants.ReadInt32(87752) != 0, AtlasLabelColorGetter.GetColor(atlasVM));
            insertPoint2 = insertPoint;
            paperHeight2 = paperHeight;
            paperWidth2 = paperWidth;
            // Same footprint derivation as CountSheetsInArea: paper size divided by the constant
            // over mapScale gives the sheet size in model units.
            num = ResourceConstants.ReadDouble(87756) / mapScale;
            width = paperWidth2 / num;
            height = paperHeight2 / num;
            Point3dAssigner.Initialize(ref pt, bounds.left, bounds.bottom, ResourceConstants.ReadDouble(87764));
            Point3dAssigner.Initialize(ref pt2, bounds.right, bounds.top, ResourceConstants.ReadDouble(87772));
            sheetList = CartoSheetListFactory.CreateSheetList();
            sheetList = CartoSheetPolygonBuilder.GetSheets(pt, pt2, width, height, boundaryId);
            // The array is built from the same corners, footprint and boundary as the list above,
            // and only the array drives the drawing loops.
            array = CartoSheetGridBuilder.GetSheetArray(pt, pt2, width, height, boundaryId);
            list = HandleListFactory.CreateHandleList();

            using (DocumentLocker.LockDocument(document))
            {
                using (Transaction transaction = TransactionStarter.StartTransaction(TransactionManagerAccess.GetTransactionManager(database)))
                {
                    BlockTable obj = TransactionObjectOpener.GetObject(transaction, BlockTableIdGetter.GetBlockTableId(database), OpenMode.ForRead) as BlockTable;
                    BlockTableRecord modelSpace = TransactionObjectOpener.GetObject(transaction, SymbolTableRecordIdGetter.GetBlockRecordId(obj, BlockTableRecord.ModelSpace), OpenMode.ForWrite) as BlockTableRecord;
                    // The loops walk both dimensions of the array, with the dimension indices,
                    // start values and steps read from ResourceConstants; null cells are skipped.
                    for (int x = ResourceConstants.ReadInt32(87788); x < ArrayDimensionLengthGetter.GetLength(array, ResourceConstants.ReadInt32(87856)); x += ResourceConstants.ReadInt32(87852))
                    {
                        for (int y = ResourceConstants.ReadInt32(87792); y < ArrayDimensionLengthGetter.GetLength(array, ResourceConstants.ReadInt32(87848)); y += ResourceConstants.ReadInt32(87844))
                        {
                            CartoSheet cartoSheet = CartoSheetGridCellGetter.GetSheet(array, x, y);
                            if (cartoSheet != null)
                            {
                                // The outline polyline is built from the sheet's outline points,
                                // with the accompanying boolean taken from a constant.
                                Polyline es = PointsToClosablePolylineConverter.CreatePolyline(CartoSheetOutlineGetter.GetPoints(cartoSheet), 0 != ResourceConstants.ReadInt32(87796));
                                try
                                {
                                    // sheetId and the index of the atlas label colour are written
                                    // onto the CartoSheet object itself, not onto the drawn
                                    // entities.
                                    CartoSheetIdSetter.SetSheetId(cartoSheet, sheetId);
                                    CartoSheetColorIndexSetter.SetColorIndex(cartoSheet, ColourIndexResolver.GetColorIndex(AtlasLabelColorGetter.GetColor(atlasVM)));
                                    // The outline is appended to model space here but registered
                                    // with the transaction only after the text; both registrations
                                    // happen before Commit so the transaction takes ownership of
                                    // the new objects.
                                    ObjectId id = BlockRecordEntityAppender.AppendEntity(modelSpace, es);
                                    DBText dbText = DbTextFactory.Create2();
                                    DBText dbText2 = dbText;
                                    int sheetNumber = CartoSheetNumberGetter.GetSheetNumber(cartoSheet);
                                    DbTextStringSetter.SetTextString(dbText2, IntegerToStringConverter.ToText(ref sheetNumber));
                                    TextAlignmentPointSetter.SetAlignmentPoint(dbText, CartoSheetCenterGetter.GetValue(cartoSheet));
                                    // Text height is the value CartoSheetYReader returns for the
                                    // sheet divided by a constant, so numbers grow with sheet
                                    // size.
                                    DbTextHeightColorSetter.SetHeight(dbText, CartoSheetYReader.GetValue(cartoSheet) / ResourceConstants.ReadDouble(87800));
                                    Extents3d frameExtents = EntityExtentsReader.GetExtents(es);
                                    Point3d frameCorner = ExtentsMaxPointReader.GetCorner(ref frameExtents);
                                    Point3d frameOpposite = ExtentsMinPointReader.GetMinPoint(ref frameExtents);
                                    // The text position is the midpoint of the outline's extents,
                                    // computed from the max and min corners; the alignment point
                                    // set above is the centre the sheet itself reports.
                                    dbText.Position = new Point3d((Point3dPlanarCoordinateReader.GetX(ref frameCorner) + Point3dPlanarCoordinateReader.GetX(ref frameOpposite)) / 2.0, (Point3dYReader.GetY(ref frameCorner) + Point3dYReader.GetY(ref frameOpposite)) / 2.0, 0.0);
                                    EntityLayerSetter.SetLayer(dbText, Layers.DPLayer);
                                    EntityColorIndexSetter.SetColorIndex(dbText, ResourceConstants.ReadInt32(87808));
                                    ObjectId id2 = BlockRecordEntityAppender.AppendEntity(modelSpace, dbText);
                                    EntityAdder.AddToTransaction(transaction, dbText, ResourceConstants.ReadInt32(87812) != 0);
                                    // The sheet-number text style is applied after the text is
                                    // already in model space and the transaction.
                                    DbTextStyleIdSetter.SetTextStyle(dbText, TextStyleIds.SHEETNUM_TS_Id);
                                    EntityAdder.AddToTransaction(transaction, es, ResourceConstants.ReadInt32(87816) != 0);
                                    // The outline's XData holds the application name, atlas name,
                                    // map scale and layout name, and the text's holds only the
                                    // application name and atlas name. Each buffer begins with the
                                    // application name, as XData requires, and every type code
                                    // comes from ResourceConstants.
                                    ResultBuffer val = ResultBufferFactory.CreateResultBuffer();
                                    ResultBufferValueAdder.Add(val, new TypedValue(ResourceConstants.ReadInt32(87820), XdataApps.AtlasAppName));
                                    ResultBufferValueAdder.Add(val, new TypedValue(ResourceConstants.ReadInt32(87824), DdAtlasNameGetter.GetName(atlasVM)));
                                    ResultBufferValueAdder.Add(val, new TypedValue(ResourceConstants.ReadInt32(87828), AtlasMapScaleReader.GetValue(atlasVM)));
                                    ResultBufferValueAdder.Add(val, new TypedValue(ResourceConstants.ReadInt32(87832), AtlasLayoutNameReader.GetValue(atlasVM)));
                                    ResultBuffer val2 = ResultBufferFactory.CreateResultBuffer();
                                    ResultBufferValueAdder.Add(val2, new TypedValue(ResourceConstants.ReadInt32(87836), XdataApps.AtlasAppName));
                                    ResultBufferValueAdder.Add(val2, new TypedValue(ResourceConstants.ReadInt32(87840), DdAtlasNameGetter.GetName(atlasVM)));
                                    DbObjectXDataSetter.SetXData(es, val);
                                    DbObjectXDataSetter.SetXData(dbText, val2);
                                }
                                finally
                                {
                                    // The finally block disposes the outline reference whether or
                                    // not a step above throws.
                                    es?.Dispose();
                                }
                            }
                        }
                    }
                    // One commit writes every sheet at once. An exception anywhere in the loops
                    // skips it, and disposing the uncommitted transaction discards all sheets from
                    // this run.
                    TransactionCommitter.Commit(transaction);
                }
            }
        }
        /// <summary>
        /// Creates the five atlas layers in the working database (sheets, labels, ticks, grid lines
        /// and index plan), each with a flag and colour index read from ResourceConstants.
        /// </summary>
        public static void CreateAtlasLayers(DdAtlasVM atlasVM)
        {
            Database database = WorkingDatabaseGetter.GetDatabase();
            DatabaseLayerAdder.CreateLayer(database, Layers.SheetsLayer, ResourceConstants.ReadInt32(87860) != 0, (short)ResourceConstants.ReadInt32(87864));
            DatabaseLayerAdder.CreateLayer(database, Layers.LabelsLayer, ResourceConstants.ReadInt32(87868) != 0, (short)ResourceConstants.ReadInt32(87872));
            DatabaseLayerAdder.CreateLayer(database, Layers.LabelsTickLayer, ResourceConstants.ReadInt32(87876) != 0, (short)ResourceConstants.ReadInt32(87880));
            DatabaseLayerAdder.CreateLayer(database, Layers.GridLinesLayer, ResourceConstants.ReadInt32(87884) != 0, (short)ResourceConstants.ReadInt32(87888));
            DatabaseLayerAdder.CreateLayer(database, Layers.IndexPlanLayer, ResourceConstants.ReadInt32(87892) != 0, (short)ResourceConstants.ReadInt32(87896));
            ObjectId objectId = ObjectIdResolver.GetObjectId(AtlasSheetsColorReader.GetSheetsColor(atlasVM));
            ObjectId objectId2 = ObjectIdResolver.GetObjectId(AtlasLabelColorReader.GetLabelsColor(atlasVM));
            ObjectId objectId3 = ObjectIdResolver.GetObjectId(AtlasTicksColorReader.GetTicksColor(atlasVM));
        }
        /// <summary>
        /// Builds an index plan around one sheet. First it draws a fixed grid of rectangles sized
        /// from the plan width and the sheet aspect ratio. Then, for a window of array cells around
        /// (row, column), it writes each existing sheet's number in its plan cell and circles the
        /// cell chosen by the circle test. Entities are returned unattached.
        /// </summary>
        public static List<Entity> CreateSheetGridWithLabels(Point2d origin, double planWidth, double planHeight, double sheetWidth, double sheetHeight, CartoSheet[,] sheets, int row, int column)
        {
            List<Entity> list = new List<Entity>();
            // Cells keep the sheet's aspect ratio: a cellWidth of 30 with a 420 × 297 sheet gives
            // a cellHeight of 30 × 297 / 420 ≈ 21.2.
            double cellWidth = planWidth / ResourceConstants.ReadDouble(88188);
            double cellHeight = cellWidth * (sheetHeight / sheetWidth);
            Point2d point = default;
            // The start point is raised above origin by a constant number of cell heights; rows
            // are laid out downward from it because row offsets are subtracted in Y.
            Point2dAssigner.Initialize(ref point, Point2dCoordinateReader.GetX(ref origin), Point2dXYAccessor.GetY(ref origin) + cellHeight * ResourceConstants.ReadDouble(88196));
            for (int i = ResourceConstants.ReadInt32(88204); i < ResourceConstants.ReadInt32(88252); i += ResourceConstants.ReadInt32(88248))
            {
                Point2d point2 = Point2dTranslator.Add(point, new Vector2d(ResourceConstants.ReadDouble(88208), (double)i * cellHeight));
                for (int j = ResourceConstants.ReadInt32(88216); j < ResourceConstants.ReadInt32(88244); j += ResourceConstants.ReadInt32(88240))
                {
                    point2 = Point2dVectorAdder.Add(point, new Vector2d((double)j * cellWidth, 0.0 - (double)i * cellHeight));
                    Polyline polyline = RectanglePolylineBuilder.CreateRectangle(cellHeight, cellWidth, point2);
                    // In the row whose index matches one constant, only the cell whose column
                    // matches another gets the constant polyline width; in every other row a
                    // constant flag decides.
                    if (i != ResourceConstants.ReadInt32(88220) ? ResourceConstants.ReadInt32(88228) != 0 : j == ResourceConstants.ReadInt32(88224))
                    {
                        PolylineWidthSetter.SetConstantWidth(polyline, ResourceConstants.ReadDouble(88232));
                    }
                    EntityListAdder.AddEntity(list, polyline);
                }
            }
            // Any exception in the labelling pass is caught and ignored, so the caller receives
            // whatever rectangles, text and circles were added before it.
            try
            {
                int counter = ResourceConstants.ReadInt32(88256);
                // The header reads the array's two dimension lengths and starts m a constant
                // number of rows before row. The loop runs while the comparison of m with row plus
                // a constant equals a constant. k and l count plan cells and advance alongside m
                // and n, so each array index maps to one plan cell.
                for (int k = ResourceConstants.ReadInt32(88260), l = ResourceConstants.ReadInt32(88264), rowCount = ArrayDimensionLengthGetter.GetLength(sheets, ResourceConstants.ReadInt32(88268)), columnCount = ArrayDimensionLengthGetter.GetLength(sheets, ResourceConstants.ReadInt32(88272)), m = row - ResourceConstants.ReadInt32(88276); (m > row + ResourceConstants.ReadInt32(88368) ? 1 : 0) == ResourceConstants.ReadInt32(88372); m += ResourceConstants.ReadInt32(88364))
                {
                    l = ResourceConstants.ReadInt32(88280);
                    for (int n = column - ResourceConstants.ReadInt32(88284); (n > column + ResourceConstants.ReadInt32(88352) ? 1 : 0) == ResourceConstants.ReadInt32(88356); n += ResourceConstants.ReadInt32(88348))
                    {
                        // The text anchor is the cell's corner offset plus a constant fraction of
                        // the cell width and height, with Y negated because rows run downward.
                        Point2d point3 = Point2dVectorAdder.Add(point, new Vector2d((double)l * cellWidth + cellWidth / ResourceConstants.ReadDouble(88288), 0.0 - ((double)k * cellHeight + cellHeight / ResourceConstants.ReadDouble(88296))));
                        // The array is read only when m and n are at or above constant lower
                        // bounds and below the dimension lengths; otherwise a constant flag
                        // decides, which filters indices past the array edge before GetSheet.
                        if ((m >= ResourceConstants.ReadInt32(88304) && n >= ResourceConstants.ReadInt32(88308) && m < rowCount) ? n < columnCount : ResourceConstants.ReadInt32(88312) != 0)
                        {
                            CartoSheet cartoSheet = CartoSheetGridCellGetter.GetSheet(sheets, m, n);
                            if (cartoSheet != null)
                            {
                                Point2d location = point3;
                                // Text height is cellWidth divided by a constant, so numbers scale
                                // with the plan.
                                double height = cellWidth / ResourceConstants.ReadDouble(88316);
                                int sheetNumber = CartoSheetNumberGetter.GetSheetNumber(cartoSheet);
                                EntityListAdder.AddEntity(list, DrawingTextCreator.CreateText(location, height, IntegerToStringConverter.ToText(ref sheetNumber)));
                            }
                            // When m equals row, the circle is drawn only if n also equals column,
                            // marking the requested sheet's cell; in other rows a constant flag
                            // decides.
                            if (m != row ? ResourceConstants.ReadInt32(88324) != 0 : n == column)
                            {
                                Circle circle = CircleEntityFactory.CreateCircle();
                                CircleRadiusSetter.SetRadius(circle, cellWidth / ResourceConstants.ReadDouble(88328));
                                CircleCenterSetter.SetCenter(circle, new Point3d(Point2dCoordinateReader.GetX(ref point3), Point2dXYAccessor.GetY(ref point3), ResourceConstants.ReadDouble(88336)));
                                Circle value = circle;
                                EntityListAdder.AddEntity(list, value);
                            }
                        }
                        l += ResourceConstants.ReadInt32(88344);
                    }
                    k += ResourceConstants.ReadInt32(88360);
                }
            }
            catch (System.Exception)
            {
            }
            return list;
        }
        /// <summary>
        /// Draws the same fixed rectangle grid as CreateSheetGridWithLabels but numbers every cell
        /// in order instead of reading sheets from an array. It returns rectangles, circles and
        /// text unattached.
        /// </summary>
        public static List<Entity> CreateGridPattern(Point2d origin, double planWidth, double planHeight, double sheetWidth, double sheetHeight)
        {
            List<Entity> list = new List<Entity>();
            double cellWidth = planWidth / ResourceConstants.ReadDouble(88376);
            double cellHeight = cellWidth * (sheetHeight / sheetWidth);
            Point2d point = default;
            Point2dAssigner.Initialize(ref point, Point2dCoordinateReader.GetX(ref origin), Point2dXYAccessor.GetY(ref origin) + cellHeight * ResourceConstants.ReadDouble(88384));
            for (int i = ResourceConstants.ReadInt32(88392); i < ResourceConstants.ReadInt32(88440); i += ResourceConstants.ReadInt32(88436))
            {
                Point2d point2 = Point2dTranslator.Add(point, new Vector2d(ResourceConstants.ReadDouble(88396), (double)i * cellHeight));
                for (int j = ResourceConstants.ReadInt32(88404); j < ResourceConstants.ReadInt32(88432); j += ResourceConstants.ReadInt32(88428))
                {
                    point2 = Point2dVectorAdder.Add(point, new Vector2d((double)j * cellWidth, 0.0 - (double)i * cellHeight));
                    Polyline polyline = RectanglePolylineBuilder.CreateRectangle(cellHeight, cellWidth, point2);
                    if (i != ResourceConstants.ReadInt32(88408) ? ResourceConstants.ReadInt32(88416) != 0 : j == ResourceConstants.ReadInt32(88412))
                    {
                        PolylineWidthSetter.SetConstantWidth(polyline, ResourceConstants.ReadDouble(88420));
                    }
                    EntityListAdder.AddEntity(list, polyline);
                }
            }
            // sheetNumber starts at a constant and advances by a constant after each cell, so
            // numbers run left to right along each row and then continue on the next row down.
            int sheetNumber = ResourceConstants.ReadInt32(88444);
            for (int k = ResourceConstants.ReadInt32(88448); k < ResourceConstants.ReadInt32(88532); k += ResourceConstants.ReadInt32(88528))
            {
                Point2d point3 = Point2dTranslator.Add(point, new Vector2d(ResourceConstants.ReadDouble(88452), (double)k * cellHeight));
                for (int l = ResourceConstants.ReadInt32(88460); l < ResourceConstants.ReadInt32(88524); l += ResourceConstants.ReadInt32(88520))
                {
                    // The label sits at the cell's corner offset plus a constant fraction of the
                    // cell size, with Y negated so rows descend from point.
                    point3 = Point2dVectorAdder.Add(point, new Vector2d((double)l * cellWidth + cellWidth / ResourceConstants.ReadDouble(88464), 0.0 - ((double)k * cellHeight + cellHeight / ResourceConstants.ReadDouble(88472))));
                    DBText value = DrawingTextCreator.CreateText(point3, cellWidth / ResourceConstants.ReadDouble(88480), IntegerToStringConverter.ToText(ref sheetNumber));
                    // The circle goes into the cell chosen by the same row-and-column test as the
                    // thick rectangle above, and is added to the list before that cell's text.
                    if (k != ResourceConstants.ReadInt32(88488) ? ResourceConstants.ReadInt32(88496) != 0 : l == ResourceConstants.ReadInt32(88492))
                    {
                        Circle circle = CircleEntityFactory.CreateCircle();
                        CircleRadiusSetter.SetRadius(circle, cellWidth / ResourceConstants.ReadDouble(88500));
                        CircleCenterSetter.SetCenter(circle, new Point3d(Point2dCoordinateReader.GetX(ref point3), Point2dXYAccessor.GetY(ref point3), ResourceConstants.ReadDouble(88508)));
                        Circle c = circle;
                        EntityListAdder.AddEntity(list, c);
                    }
                    EntityListAdder.AddEntity(list, value);
                    sheetNumber += ResourceConstants.ReadInt32(88516);
                }
            }
            return list;
        }
        /// <summary>
        /// Draws each sheet's outline and number onto SheetsLayer in the given colour and
        /// regenerates so the pending result is visible. It then asks a keyword question: one
        /// status aborts the transaction and removes everything just drawn, and any other commits
        /// it. Only Teigha.Runtime.Exception is caught and reported; other exception types
        /// propagate.
        /// </summary>
        public static void PlotSheetNumbers(TBLR bounds, double paperHeight, double paperWidth, Point3d insertPoint, double mapScale, string title, ObjectId boundaryId, LabelSettings labelSettings, Color color)
        {
            Document document = SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication());
            Database database = DocumentDatabaseGetter.GetDatabase(document);
            Editor editor = SingletonHolder1052.GetEditor(document);
            Point3d insertPoint2 = insertPoint;
            double paperHeight2 = paperHeight;
            double paperWidth2 = paperWidth;
            CurrentLayoutSwitcher.Write(CurrentLayoutManagerGetter.GetCurrent(), StringTable.ReadInternedString(24217));
            double num = ResourceConstants.ReadDouble(88536) / mapScale;
            double width = paperWidth2 / num;
            // Same footprint derivation as the other atlas methods: paper size divided by the
            // constant over mapScale gives the sheet size in model units.
            double height = paperHeight2 / num;
            Point3d pt = default;
            Point3dAssigner.Initialize(ref pt, bounds.left, bounds.bottom, ResourceConstants.ReadDouble(88544));
            Point3d pt2 = default;
            Point3dAssigner.Initialize(ref pt2, bounds.right, bounds.top, ResourceConstants.ReadDouble(88552));
            CartoSheet[,] array = CartoSheetGridBuilder.GetSheetArray(pt, pt2, width, height, boundaryId);
            try
            {
                using (Transaction transaction = TransactionStarter.StartTransaction(TransactionManagerAccess.GetTransactionManager(database)))
                {
                    BlockTable obj = TransactionObjectOpener.GetObject(transaction, BlockTableIdGetter.GetBlockTableId(database), OpenMode.ForRead) as BlockTable;
                    BlockTableRecord modelSpace = TransactionObjectOpener.GetObject(transaction, SymbolTableRecordIdGetter.GetBlockRecordId(obj, BlockTableRecord.ModelSpace), OpenMode.ForWrite) as BlockTableRecord;
                    for (int x = ResourceConstants.ReadInt32(88568); x < ArrayDimensionLengthGetter.GetLength(array, ResourceConstants.ReadInt32(88608)); x += ResourceConstants.ReadInt32(88604))
                    {
                        for (int y = ResourceConstants.ReadInt32(88572); y < ArrayDimensionLengthGetter.GetLength(array, ResourceConstants.ReadInt32(88600)); y += ResourceConstants.ReadInt32(88596))
                        {
                            CartoSheet cartoSheet = CartoSheetGridCellGetter.GetSheet(array, x, y);
                            if (cartoSheet != null)
                            {
                                Polyline polyline = PointsToClosablePolylineConverter.CreatePolyline(CartoSheetOutlineGetter.GetPoints(cartoSheet), 0 != ResourceConstants.ReadInt32(88576));
                                try
                                {
                                    // The outline is appended and registered before its colour and
                                    // layer are set, which works because a newly created entity
                                    // stays open for write inside the transaction.
                                    BlockRecordEntityAppender.AppendEntity(modelSpace, polyline);
                                    EntityAdder.AddToTransaction(transaction, polyline, 0 != ResourceConstants.ReadInt32(88580));
                                    EntityColorIndexSetter.SetColorIndex(polyline, ColourIndexResolver.GetColorIndex(color));
                                    EntityLayerSetter.SetLayer(polyline, Layers.SheetsLayer);
                                    DBText dbText = DbTextFactory.Create2();
                                    DBText dBText1 = dbText;
                                    int sheetNumber = CartoSheetNumberGetter.GetSheetNumber(cartoSheet);
                                    DbTextStringSetter.SetTextString(dBText1, IntegerToStringConverter.ToText(ref sheetNumber));
                                    TextAlignmentPointSetter.SetAlignmentPoint(dbText, CartoSheetCenterGetter.GetValue(cartoSheet));
                                    // Text height again comes from the sheet's Y value over a
                                    // constant. Unlike DrawAtlasSheets, the colour is applied from
                                    // the Color argument directly and the text goes on
                                    // SheetsLayer.
                                    DbTextHeightColorSetter.SetHeight(dbText, CartoSheetYReader.GetValue(cartoSheet) / ResourceConstants.ReadDouble(88584));
                                    Extents3d frameExtents = EntityExtentsReader.GetExtents(polyline);
                                    Point3d frameCorner = ExtentsMaxPointReader.GetCorner(ref frameExtents);
                                    Point3d frameOpposite = ExtentsMinPointReader.GetMinPoint(ref frameExtents);
                                    dbText.Position = new Point3d((Point3dPlanarCoordinateReader.GetX(ref frameCorner) + Point3dPlanarCoordinateReader.GetX(ref frameOpposite)) / 2.0, (Point3dYReader.GetY(ref frameCorner) + Point3dYReader.GetY(ref frameOpposite)) / 2.0, 0.0);
                                    EntityLayerSetter.SetLayer(dbText, Layers.SheetsLayer);
                                    EntityColorSetter.SetColor(dbText, color);
                                    DbTextStyleIdSetter.SetTextStyle(dbText, TextStyleIds.SHEETNUM_TS_Id);
                                    ObjectId objectId = BlockRecordEntityAppender.AppendEntity(modelSpace, dbText);
                                    EntityAdder.AddToTransaction(transaction, dbText, 0 != ResourceConstants.ReadInt32(88592));
                                }
                                finally
                                {
                                    polyline?.Dispose();
                                }
                            }
                        }
                    }
                    // Regen runs while the transaction is still open, so the user sees the
                    // uncommitted sheets before answering.
                    DrawingRegenerator.Regen(editor);
                    PromptKeywordOptions arg = KeywordPromptOptionsFactory.CreateKeywordOptions(SingletonHolder11812.CreateString(StringTable.ReadInternedString(23821), SlotHolder076.FormatValue(StringTable.ReadInternedString(61929))));
                    PromptResult promptResult = EditorKeywordPrompter.GetKeywords(editor, arg);
                    // The prompt status is compared with a constant. A match aborts and rolls back
                    // every outline and text added in this call; any other status commits them
                    // all.
                    if ((int)PromptResultStatusReader.GetDoubleStatus(promptResult) == ResourceConstants.ReadInt32(88612))
                    {
                        TransactionAbort.Abort(transaction);
                    }
                    else
                    {
                        TransactionCommitter.Commit(transaction);
                    }
                }
            }
            catch (Teigha.Runtime.Exception ex)
            {
                // Only the exception message is reported. Any exception thrown before Commit
                // leaves the transaction disposed uncommitted, so nothing drawn in this call is
                // kept.
                SlotHolder046.ReportError(ExceptionMessageReader.GetExceptionMessage(ex));
            }
        }
    }
}
