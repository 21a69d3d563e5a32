/*
 * Draws one cross-section as a new named block definition in the active drawing's database and
 * inserts a reference to it in model space. DrawCrossSection first resolves the datum and sizes
 * the panel from the section's elevation and offset ranges. Inside one transaction it then creates
 * the block record and appends the panel, grid, elevation labels, border, either the table or the
 * offset labels, titles and pair labels, with the ground profile appended last. Entities built
 * here are first displaced to the insertion point and afterwards shifted back by it, so the block
 * geometry sits relative to its own origin and the reference placed at insertPoint positions it.
 * XData is attached to the profile and to the block reference, and the transaction commits only
 * after the reference is appended.
 */
using LanlaZa.ApplicationServices;
using CYLAVIO.Models.Topography;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Singletons
{
    internal partial class CrossSectionBuilder
    {
        /// <summary>
        /// verticalScale multiplies every elevation difference before it becomes a Y coordinate,
        /// and gridSpacing is truncated to a whole step of at least 1. drawTable chooses between
        /// the table frame with its headings and a row of offset numbers along the panel base,
        /// while drawGrid controls only the grid lines. sectionLabel is used only as a value in the
        /// block reference XData. If the section has no offset-elevation points, the Min and Max
        /// calls throw before the transaction starts, so no block is created.
        /// </summary>
        public static void DrawCrossSection(
                                            XSection section,
                                            Point3d insertPoint,
                                            double verticalScale = 1.0,
                                            double gridSpacing = 1.0,
                                            bool drawTable = true,
                                            bool drawGrid = true,
                                            string sectionLabel = "***",
                                            double datum = 0)
        {
            CrossSectionBuilder2.ApplyTextStyles();

            // All geometry goes into the database of whichever document is active when this runs,
            // not into a database chosen by the caller.
            Document document = Application.DocumentManager.MdiActiveDocument;
            Database database = document.Database;

            // A datum equal to the first resource value is replaced by one derived from the
            // section's lowest Z, which is rounded to a resource-given number of decimals and then
            // lowered by a resource-given margin. Any other datum is kept as passed. The resolved
            // datum is the one used by the profile, the elevation labels and both XData records.
            datum = datum == ResourceConstants.ReadDouble(144352)
                ? Math.Round(SectionMinZReader.Get(section), ResourceConstants.ReadInt32(144360)) - ResourceConstants.ReadDouble(144364)
                : datum;

            // Profile height above the datum in drawing units. For example, a highest elevation of
            // 105 with datum 95 and verticalScale 2 gives a height of 20.
            double height = (SectionMaxElevationReader.Get(section) - datum) * verticalScale;

            CrossSectionBuilder2.ApplyTextStyles();

            // Layer names and text style ids are read once from settings and reused for every
            // entity below.
            string /* table layer      */  tableLayer = CYLAVIO.Settings.Layers.xSec_Table_Layer;
            string /* profile layer    */  profileLayer = CYLAVIO.Settings.Layers.xSec_Profile_Layer;
            string /* grid lines layer */  gridLinesLayer = CYLAVIO.Settings.Layers.xSec_GridLines_Layer;
            string /* border layer     */  borderLayer = CYLAVIO.Settings.Layers.xSec_Border_Layer;
            string /* nsl layer        */  nslLayer = CYLAVIO.Settings.Layers.xSec_NSL_Layer;
            string /* grid text layer  */  gridTextLayer = CYLAVIO.Settings.Layers.xSec_GridText_Layer;
            string /* title layer      */  titleLayer = CYLAVIO.Settings.Layers.xSec_Title_Layer;

            ObjectId /* title text style */      titleStyleId = CYLAVIO.Settings.TextStyleIds.XSEC_TS_TITLE_id;
            ObjectId /* grid text style */       gridStyleId = CYLAVIO.Settings.TextStyleIds.XSEC_TS_GRID_id;

            // Truncation turns gridSpacing 2.7 into step 2, and any value below 1, including zero
            // or negatives, into 1, so the offset loops always advance.
            int step = Math.Max(1, (int)gridSpacing);                                                              // Grid step
            // This comes from the section's minimum-elevation reader, but it is used only to place
            // the title horizontally.
            double sectionExtent = SectionMinElevationReader.Get(section);
            // Both values come from the selector delegates applied to every point, and they act as
            // the horizontal range of the section. maxOffset sets the panel's right edge, and
            // together they decide whether the centre line, its titles and the table's side labels
            // appear. Each call enumerates the point sequence again.
            double minOffset = SectionOffsetElevationReader.Get(section).Min(new Func<offElv, double>(ElevationSelectors.Instance.ElevationOfNode));
            double maxOffset = SectionOffsetElevationReader.Get(section).Max(new Func<offElv, double>(ElevationSelectors.Instance.ElevationOfEdge));

            // The result is truncated to an int, so step 1 with verticalScale 2.5 gives 2. A
            // product below 1 gives 0, in which case the panel is only Math.Ceiling(height) tall.
            int rowHeight = (int)(step * verticalScale);                                                           // Scaled row height

            // Subtracting baseOffset from an offset gives the panel X, so an offset equal to
            // baseOffset lands on X zero.
            double baseOffset = SectionBaseReader.Get(section);
            // The right edge in offset units is the largest offset rounded up, plus a resource
            // margin. Panel width is its distance from baseOffset, so baseOffset -10 with
            // maxOffset 12.3 gives a width of 23 plus that margin.
            double rightLimit = Math.Ceiling(maxOffset) + ResourceConstants.ReadDouble(144380);
            double panelWidth = Math.Abs(baseOffset - rightLimit);
            // One extra row is added above the rounded profile height. With height 20.4 and
            // rowHeight 2 the panel is 23 high.
            double panelHeight = Math.Ceiling(height) + rowHeight;

            // Everything below runs in this one transaction, which is committed only at the end
            // and disposed in the finally block. An exception before Commit therefore leaves none
            // of the new block, its entities or the reference in the drawing.
            Transaction transaction = database.TransactionManager.StartTransaction();
            try
            {
                // The block table is opened for read and upgraded only when the new record is
                // added. Model space is opened for write because the block reference is appended
                // to it at the end.
                BlockTable blockTable = transaction.GetObject(database.BlockTableId, OpenMode.ForRead) as BlockTable;
                BlockTableRecord modelSpace = transaction.GetObject(blockTable[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;

                // The new record stays detached from the table until a free name has been found.
                BlockTableRecord blockRecord = new BlockTableRecord();

                bool searching = true;
                string blockName = "";

                // Each pass builds a name from the section station and a time-based stamp, reading
                // a fresh DateTime.Now. Passes repeat until the block table has no record of that
                // name, so the new record never reuses an existing name.
                while (searching)
                {
                    double nameValue = SectionStationReader.Get(section);
                    DateTime now = DateTime.Now;
                    // The stamp is the value DateTimeMillisecondReader returns for the current
                    // time, scaled by a resource factor. It changes between passes only as the
                    // clock moves.
                    int stamp = DateTimeMillisecondReader.Invoke(ref now) * ResourceConstants.ReadInt32(144400);
                    blockName = StringTable.ReadInternedString(161661) + nameValue.ToString() + StringTable.ReadInternedString(29131) + stamp.ToString();

                    if (blockTable.Has(blockName) == false)
                    {
                        searching = false;
                    }
                }

                blockRecord.Name = blockName;
                // UpgradeOpen is needed because the table was opened ForRead, and adding a record
                // requires write access.
                blockTable.UpgradeOpen();
                ObjectId blockId = blockTable.Add(blockRecord);
                // Registering the record with the transaction makes it part of the database, so
                // entities appended to it below are saved with the block when the transaction
                // commits.
                transaction.AddNewlyCreatedDBObject(blockRecord, true);

                // This list collects every entity appended to the block record, so that the loop
                // near the end can shift all of them back by the insertion point in one pass.
                List<Entity> entities = new List<Entity>();

                // panel background
                Polyline panel = new Polyline();
                // The cursor walks the rectangle. The first vertex is placed directly, then the
                // cursor moves right by panelWidth, up by panelHeight and left by panelWidth, with
                // each step's other component read from resources.
                Point2d cursor = new Point2d(ResourceConstants.ReadDouble(144416), ResourceConstants.ReadDouble(144424));

                panel.AddVertexAt(ResourceConstants.ReadInt32(144432), new Point2d(ResourceConstants.ReadDouble(144436), ResourceConstants.ReadDouble(144444)),
                                  ResourceConstants.ReadDouble(144452), ResourceConstants.ReadDouble(144460), ResourceConstants.ReadDouble(144468));

                cursor += new Vector2d(panelWidth, ResourceConstants.ReadDouble(144476));
                panel.AddVertexAt(ResourceConstants.ReadInt32(144484), new Point2d(cursor.X, cursor.Y),
                                  ResourceConstants.ReadDouble(144488), ResourceConstants.ReadDouble(144496), ResourceConstants.ReadDouble(144504));

                cursor += new Vector2d(ResourceConstants.ReadDouble(144512), panelHeight);
                panel.AddVertexAt(ResourceConstants.ReadInt32(144520), new Point2d(cursor.X, cursor.Y),
                                  ResourceConstants.ReadDouble(144524), ResourceConstants.ReadDouble(144532), ResourceConstants.ReadDouble(144540));

                cursor += new Vector2d(-panelWidth, ResourceConstants.ReadDouble(144548));
                panel.AddVertexAt(ResourceConstants.ReadInt32(144556), new Point2d(cursor.X, cursor.Y),
                                  ResourceConstants.ReadDouble(144560), ResourceConstants.ReadDouble(144568), ResourceConstants.ReadDouble(144576));

                // Closing the polyline supplies the fourth side, so only four vertices are added.
                panel.Closed = true;

                // layer
                panel.Layer = tableLayer;
                panel.ColorIndex = ResourceConstants.ReadInt32(144588);
                // Only X and Y come from insertPoint, while Z is a resource value. Entities built
                // in this method are displaced by basePoint minus the origin, and the final loop
                // removes insertPoint again, so only the Z difference and any extra offsets
                // remain.
                Point3d basePoint = new Point3d(insertPoint.X, insertPoint.Y, ResourceConstants.ReadDouble(144592));
                panel.TransformBy(Matrix3d.Displacement(basePoint - Point3d.Origin));
                entities.Add(panel);
                blockRecord.AppendEntity(panel);
                transaction.AddNewlyCreatedDBObject(panel, true);

                // The panel has already been moved to basePoint, so the centre computed here is in
                // drawing coordinates that include insertPoint's X and Y, not block-local ones. It
                // averages the X of two vertices and the Y of two others, dividing each sum by a
                // resource value, and it is stored only in the profile's XData.
                Point2d vertex = panel.GetPoint2dAt(ResourceConstants.ReadInt32(144620));
                double firstX = vertex.X;
                vertex = panel.GetPoint2dAt(ResourceConstants.ReadInt32(144624));
                double centerX = (firstX + vertex.X) / ResourceConstants.ReadDouble(144628);
                vertex = panel.GetPoint2dAt(ResourceConstants.ReadInt32(144636));
                double firstY = vertex.Y;
                vertex = panel.GetPoint2dAt(ResourceConstants.ReadInt32(144640));
                Point2d panelCenter = new Point2d(centerX, (firstY + vertex.Y) / ResourceConstants.ReadDouble(144644));

                // ground profile
                Polyline profile = new Polyline();
                int vertexIndex = ResourceConstants.ReadInt32(144652);

                foreach (offElv point in SectionOffsetElevationReader.Get(section))
                {
                    // Each point becomes a vertex at its offset measured from the section base and
                    // its height above the datum times verticalScale. For example, offset 5 with
                    // base -10 gives X 15, and elevation 102 with datum 95 and scale 2 gives Y 14.
                    // Vertices follow the order the reader yields the points, at an index that
                    // starts at and advances by resource values.
                    profile.AddVertexAt(vertexIndex, new Point2d(OffElvOffsetReader.Get(point) - SectionBaseReader.Get(section), (OffElvElevationReader.Get(point) - datum) * verticalScale),
                                        ResourceConstants.ReadDouble(144664), ResourceConstants.ReadDouble(144672), ResourceConstants.ReadDouble(144680));
                    vertexIndex += ResourceConstants.ReadInt32(144688);
                }

                profile.Layer = profileLayer;
                profile.ColorIndex = ResourceConstants.ReadInt32(144692);
                // The profile is displaced now but is appended to the block only at the end, after
                // all other entities.
                profile.TransformBy(Matrix3d.Displacement(basePoint - Point3d.Origin));

                // The profile XData carries the application name, the resolved datum and the panel
                // centre, the centre written as one string of X and Y joined by a separator, each
                // under a resource-given type code.
                ResultBuffer profileData = new ResultBuffer();
                profileData.Add(new TypedValue(ResourceConstants.ReadInt32(144696), CYLAVIO.Settings.XdataApps.xdataXLSECapp));
                profileData.Add(new TypedValue(ResourceConstants.ReadInt32(144700), datum));
                profileData.Add(new TypedValue(ResourceConstants.ReadInt32(144704), panelCenter.X.ToString() + StringTable.ReadInternedString(29358) + panelCenter.Y.ToString()));
                profile.XData = profileData;

                // centre line
                Point2d lineStart = new Point2d(-SectionBaseReader.Get(section), ResourceConstants.ReadDouble(144708));
                // The centre line is vertical at X = -baseOffset, where offset zero falls, and it
                // runs to the top of the panel.
                Point2d lineEnd = new Point2d(-SectionBaseReader.Get(section), panelHeight);
                Polyline centerLine = new Polyline();
                centerLine.AddVertexAt(ResourceConstants.ReadInt32(144716), lineStart, ResourceConstants.ReadDouble(144720), ResourceConstants.ReadDouble(144728), ResourceConstants.ReadDouble(144736));
                centerLine.AddVertexAt(ResourceConstants.ReadInt32(144744), lineEnd, ResourceConstants.ReadDouble(144748), ResourceConstants.ReadDouble(144756), ResourceConstants.ReadDouble(144764));
                centerLine.ColorIndex = ResourceConstants.ReadInt32(144772);
                centerLine.TransformBy(Matrix3d.Displacement(basePoint - Point3d.Origin));
                centerLine.Layer = gridLinesLayer;
                // The line is appended only when the section's offset range spans both resource
                // bounds. Otherwise the polyline is built but never added to the block or the
                // transaction.
                if (minOffset <= ResourceConstants.ReadDouble(144776) && maxOffset >= ResourceConstants.ReadDouble(144784))
                {
                    entities.Add(centerLine);
                    blockRecord.AppendEntity(centerLine);
                    transaction.AddNewlyCreatedDBObject(centerLine, true);
                }

                // ==================== Grid lines ===========================
                if (drawGrid)
                {
                    // The first vertical line starts at a resource value when baseOffset is below
                    // the bound, and at baseOffset truncated to an int otherwise. With baseOffset
                    // 4, step 2 and rightLimit 13.2, lines are drawn at offsets 4, 6 and so on up
                    // to 14, which is X 0 to 10 in the panel, because the end is
                    // Math.Ceiling(rightLimit).
                    int firstOffset = baseOffset < ResourceConstants.ReadDouble(144804) ? ResourceConstants.ReadInt32(144812) : (int)baseOffset;
                    for (int gridOffset = firstOffset;
                         gridOffset <= (int)Math.Ceiling(rightLimit);
                         gridOffset += step)
                    {
                        lineStart = new Point2d(gridOffset - baseOffset, ResourceConstants.ReadDouble(144816));
                        lineEnd = new Point2d(gridOffset - baseOffset, panelHeight);
                        Polyline gridLine = new Polyline();
                        gridLine.AddVertexAt(ResourceConstants.ReadInt32(144824), lineStart, ResourceConstants.ReadDouble(144828), ResourceConstants.ReadDouble(144836), ResourceConstants.ReadDouble(144844));
                        gridLine.AddVertexAt(ResourceConstants.ReadInt32(144852), lineEnd, ResourceConstants.ReadDouble(144856), ResourceConstants.ReadDouble(144864), ResourceConstants.ReadDouble(144872));
                        gridLine.TransformBy(Matrix3d.Displacement(basePoint - Point3d.Origin));
                        gridLine.Layer = gridLinesLayer;
                        gridLine.ColorIndex = ResourceConstants.ReadInt32(144880);
                        entities.Add(gridLine);
                        blockRecord.AppendEntity(gridLine);
                        transaction.AddNewlyCreatedDBObject(gridLine, true);
                    }

                    // When the base offset is below the bound, a second pass walks left from one
                    // step below the first pass's start down to the base offset, so the lines on
                    // the negative side keep the first pass's spacing and none is drawn twice.
                    if (baseOffset < ResourceConstants.ReadDouble(144892))
                    {
                        // The test compares an int with the double baseOffset. With baseOffset
                        // -7.5 the pass stops at the last value firstOffset minus a whole number
                        // of steps that is still at least -7.5, so no line falls left of the panel
                        // origin.
                        for (int gridOffset = firstOffset - step; gridOffset >= baseOffset; gridOffset -= step)
                        {
                            lineStart = new Point2d(gridOffset - baseOffset, ResourceConstants.ReadDouble(144900));
                            lineEnd = new Point2d(gridOffset - baseOffset, panelHeight);
                            Polyline gridLine = new Polyline();
                            gridLine.AddVertexAt(ResourceConstants.ReadInt32(144908), lineStart, ResourceConstants.ReadDouble(144912), ResourceConstants.ReadDouble(144920), ResourceConstants.ReadDouble(144928));
                            gridLine.AddVertexAt(ResourceConstants.ReadInt32(144936), lineEnd, ResourceConstants.ReadDouble(144940), ResourceConstants.ReadDouble(144948), ResourceConstants.ReadDouble(144956));
                            gridLine.TransformBy(Matrix3d.Displacement(basePoint - Point3d.Origin));
                            gridLine.Layer = gridLinesLayer;
                            gridLine.ColorIndex = ResourceConstants.ReadInt32(144964);
                            entities.Add(gridLine);
                            blockRecord.AppendEntity(gridLine);
                            transaction.AddNewlyCreatedDBObject(gridLine, true);
                        }
                    }

                    // Horizontal lines span the full panel width and rise by step * verticalScale
                    // truncated to an int. Math.Max keeps the increment at 1 when that product is
                    // below 1, so the loop cannot stall. Step 2 with scale 1.5 gives a line every
                    // 3 units up to (int)panelHeight.
                    for (int gridElevation = ResourceConstants.ReadInt32(144976); gridElevation <= (int)panelHeight; gridElevation += Math.Max(1, (int)(step * verticalScale)))
                    {
                        lineStart = new Point2d(ResourceConstants.ReadDouble(144980), gridElevation);
                        lineEnd = new Point2d(panelWidth, gridElevation);
                        Polyline gridLine = new Polyline();
                        gridLine.AddVertexAt(ResourceConstants.ReadInt32(144988), lineStart, ResourceConstants.ReadDouble(144992), ResourceConstants.ReadDouble(145000), ResourceConstants.ReadDouble(145008));
                        gridLine.AddVertexAt(ResourceConstants.ReadInt32(145016), lineEnd, ResourceConstants.ReadDouble(145020), ResourceConstants.ReadDouble(145028), ResourceConstants.ReadDouble(145036));
                        gridLine.TransformBy(Matrix3d.Displacement(basePoint - Point3d.Origin));
                        gridLine.Layer = gridLinesLayer;
                        gridLine.ColorIndex = ResourceConstants.ReadInt32(145044);
                        entities.Add(gridLine);
                        blockRecord.AppendEntity(gridLine);
                        transaction.AddNewlyCreatedDBObject(gridLine, true);
                    }
                }

                // ==================== Elevation labels ===========================
                for (int labelElevation = ResourceConstants.ReadInt32(145056); labelElevation < (int)height + ResourceConstants.ReadInt32(145248); labelElevation += Math.Max(1, (int)(step * verticalScale)))
                {
                    // Labels run from a resource start up to, but not including, (int)height plus
                    // a resource margin. They use the same truncated, at-least-1 spacing as the
                    // horizontal grid, so they line up with grid lines whenever both loops begin
                    // at the same value.
                    lineStart = new Point2d(ResourceConstants.ReadDouble(145060), labelElevation);
                    DBText elevationText = new DBText();
                    // The Y position is converted back to a real elevation. labelElevation is an
                    // int but verticalScale is a double, so the division is not truncated: datum
                    // 95, labelElevation 3 and scale 2 give 96.5 before rounding and formatting.
                    double labelValue = Math.Round(datum + labelElevation / verticalScale, ResourceConstants.ReadInt32(145068));
                    elevationText.TextString = labelValue.ToString(StringTable.ReadInternedString(24620));
                    elevationText.Height = CYLAVIO.Settings.defaultConstants.txtHeight;
                    Point2d textPoint = lineStart + new Vector2d(ResourceConstants.ReadDouble(145072), ResourceConstants.ReadDouble(145080));
                    // The label at Y zero gets a different justification from all the others, both
                    // chosen by resource values.
                    elevationText.Justify = (AttachmentPoint)(labelElevation == 0 ? ResourceConstants.ReadInt32(145092) : ResourceConstants.ReadInt32(145088));
                    // Position and AlignmentPoint are both set to the same point, because which
                    // one the text honours depends on the justification set just above.
                    elevationText.Position = new Point3d(textPoint.X, textPoint.Y, ResourceConstants.ReadDouble(145096));
                    elevationText.AlignmentPoint = new Point3d(textPoint.X, textPoint.Y, ResourceConstants.ReadDouble(145104));
                    elevationText.TransformBy(Matrix3d.Displacement(basePoint - Point3d.Origin));
                    elevationText.Layer = gridTextLayer;
                    elevationText.ColorIndex = ResourceConstants.ReadInt32(145112);
                    elevationText.TextStyleId = gridStyleId;
                    entities.Add(elevationText);
                    blockRecord.AppendEntity(elevationText);
                    transaction.AddNewlyCreatedDBObject(elevationText, true);

                    // Two short ticks are drawn per label on the grid-lines layer. Each is built
                    // from a base point at the label's Y and moved by resource vectors.
                    Line tick = new Line();
                    Point2d tickBase = new Point2d(ResourceConstants.ReadDouble(145120), textPoint.Y);
                    cursor = tickBase + new Vector2d(ResourceConstants.ReadDouble(145128), ResourceConstants.ReadDouble(145136));
                    tick.StartPoint = new Point3d(cursor.X, cursor.Y, ResourceConstants.ReadDouble(145144));
                    cursor += new Vector2d(ResourceConstants.ReadDouble(145152), ResourceConstants.ReadDouble(145160));
                    tick.EndPoint = new Point3d(cursor.X, cursor.Y, ResourceConstants.ReadDouble(145168));
                    tick.Layer = gridLinesLayer;
                    tick.ColorIndex = ResourceConstants.ReadInt32(145176);
                    tick.TransformBy(Matrix3d.Displacement(basePoint - Point3d.Origin));
                    entities.Add(tick);
                    blockRecord.AppendEntity(tick);
                    transaction.AddNewlyCreatedDBObject(tick, true);

                    tick = new Line();
                    tickBase = new Point2d(ResourceConstants.ReadDouble(145184), textPoint.Y);
                    // The second tick's start is offset in Y by a fraction of one row, step *
                    // verticalScale divided by a resource value, so its placement follows the row
                    // spacing.
                    cursor = tickBase + new Vector2d(ResourceConstants.ReadDouble(145192), step * verticalScale / ResourceConstants.ReadDouble(145200));
                    tick.StartPoint = new Point3d(cursor.X, cursor.Y, ResourceConstants.ReadDouble(145208));
                    cursor += new Vector2d(ResourceConstants.ReadDouble(145216), ResourceConstants.ReadDouble(145224));
                    tick.EndPoint = new Point3d(cursor.X, cursor.Y, ResourceConstants.ReadDouble(145232));
                    tick.Layer = gridLinesLayer;
                    tick.ColorIndex = ResourceConstants.ReadInt32(145240);
                    tick.TransformBy(Matrix3d.Displacement(basePoint - Point3d.Origin));
                    blockRecord.AppendEntity(tick);
                    transaction.AddNewlyCreatedDBObject(tick, true);
                    entities.Add(tick);
                }

                // ==================== Border ===========================
                Polyline border = new Polyline();
                // The border is a closed rectangle wider than the panel by a resource margin and
                // as tall as panelHeight, built by the same cursor walk as the panel.
                cursor = new Point2d(ResourceConstants.ReadDouble(145252), ResourceConstants.ReadDouble(145260));
                border.AddVertexAt(ResourceConstants.ReadInt32(145268), new Point2d(cursor.X, cursor.Y),
                                   ResourceConstants.ReadDouble(145272), ResourceConstants.ReadDouble(145280), ResourceConstants.ReadDouble(145288));
                cursor += new Vector2d(panelWidth + ResourceConstants.ReadDouble(145296), ResourceConstants.ReadDouble(145304));
                border.AddVertexAt(ResourceConstants.ReadInt32(145312), new Point2d(cursor.X, cursor.Y),
                                   ResourceConstants.ReadDouble(145316), ResourceConstants.ReadDouble(145324), ResourceConstants.ReadDouble(145332));
                cursor += new Vector2d(ResourceConstants.ReadDouble(145340), panelHeight);
                border.AddVertexAt(ResourceConstants.ReadInt32(145348), new Point2d(cursor.X, cursor.Y),
                                   ResourceConstants.ReadDouble(145352), ResourceConstants.ReadDouble(145360), ResourceConstants.ReadDouble(145368));
                cursor += new Vector2d(-panelWidth - ResourceConstants.ReadDouble(145376), ResourceConstants.ReadDouble(145384));
                border.AddVertexAt(ResourceConstants.ReadInt32(145392), new Point2d(cursor.X, cursor.Y),
                                   ResourceConstants.ReadDouble(145396), ResourceConstants.ReadDouble(145404), ResourceConstants.ReadDouble(145412));
                border.Closed = true;
                border.Layer = borderLayer;
                border.ColorIndex = ResourceConstants.ReadInt32(145424);
                border.TransformBy(Matrix3d.Displacement(basePoint - Point3d.Origin));
                entities.Add(border);
                blockRecord.AppendEntity(border);
                transaction.AddNewlyCreatedDBObject(border, true);

                DBText labelText;
                // With drawTable, the table frame and its two rule lines are drawn. Without it, a
                // row of offset numbers is written along the panel base instead, so the two never
                // appear together.
                if (drawTable)
                {
                    // The frame's width is panelWidth plus a resource margin, but its height comes
                    // wholly from resource values, not from the section.
                    Polyline table = new Polyline();
                    cursor = new Point2d(ResourceConstants.ReadDouble(145432), ResourceConstants.ReadDouble(145440));
                    table.AddVertexAt(ResourceConstants.ReadInt32(145448), new Point2d(cursor.X, cursor.Y),
                                      ResourceConstants.ReadDouble(145452), ResourceConstants.ReadDouble(145460), ResourceConstants.ReadDouble(145468));
                    cursor += new Vector2d(panelWidth + ResourceConstants.ReadDouble(145476), ResourceConstants.ReadDouble(145484));
                    table.AddVertexAt(ResourceConstants.ReadInt32(145492), new Point2d(cursor.X, cursor.Y),
                                      ResourceConstants.ReadDouble(145496), ResourceConstants.ReadDouble(145504), ResourceConstants.ReadDouble(145512));
                    cursor += new Vector2d(ResourceConstants.ReadDouble(145520), ResourceConstants.ReadDouble(145528));
                    table.AddVertexAt(ResourceConstants.ReadInt32(145536), new Point2d(cursor.X, cursor.Y),
                                      ResourceConstants.ReadDouble(145540), ResourceConstants.ReadDouble(145548), ResourceConstants.ReadDouble(145556));
                    cursor += new Vector2d(-panelWidth - ResourceConstants.ReadDouble(145564), ResourceConstants.ReadDouble(145572));
                    table.AddVertexAt(ResourceConstants.ReadInt32(145580), new Point2d(cursor.X, cursor.Y),
                                      ResourceConstants.ReadDouble(145584), ResourceConstants.ReadDouble(145592), ResourceConstants.ReadDouble(145600));
                    table.Closed = true;
                    table.Layer = borderLayer;
                    table.ColorIndex = ResourceConstants.ReadInt32(145612);
                    table.TransformBy(Matrix3d.Displacement(basePoint - Point3d.Origin));
                    entities.Add(table);
                    blockRecord.AppendEntity(table);
                    transaction.AddNewlyCreatedDBObject(table, true);

                    Line tableLine = new Line();
                    cursor = new Point2d(ResourceConstants.ReadDouble(145620), ResourceConstants.ReadDouble(145628));
                    tableLine.StartPoint = new Point3d(cursor.X, cursor.Y, ResourceConstants.ReadDouble(145636));
                    cursor += new Vector2d(ResourceConstants.ReadDouble(145644), ResourceConstants.ReadDouble(145652));
                    tableLine.EndPoint = new Point3d(cursor.X, cursor.Y, ResourceConstants.ReadDouble(145660));
                    tableLine.Layer = tableLayer;
                    tableLine.ColorIndex = ResourceConstants.ReadInt32(145668);
                    tableLine.TransformBy(Matrix3d.Displacement(basePoint - Point3d.Origin));
                    entities.Add(tableLine);
                    blockRecord.AppendEntity(tableLine);
                    transaction.AddNewlyCreatedDBObject(tableLine, true);

                    tableLine = new Line();
                    // This second line spans panelWidth plus a resource margin, so it stretches
                    // with the panel. The first line's length comes only from resource values.
                    cursor = new Point2d(ResourceConstants.ReadDouble(145676), ResourceConstants.ReadDouble(145684));
                    tableLine.StartPoint = new Point3d(cursor.X, cursor.Y, ResourceConstants.ReadDouble(145692));
                    cursor += new Vector2d(panelWidth + ResourceConstants.ReadDouble(145700), ResourceConstants.ReadDouble(145708));
                    tableLine.EndPoint = new Point3d(cursor.X, cursor.Y, ResourceConstants.ReadDouble(145716));
                    tableLine.Layer = tableLayer;
                    tableLine.ColorIndex = ResourceConstants.ReadInt32(145724);
                    tableLine.TransformBy(Matrix3d.Displacement(basePoint - Point3d.Origin));
                    blockRecord.AppendEntity(tableLine);
                    transaction.AddNewlyCreatedDBObject(tableLine, true);
                    entities.Add(tableLine);
                }
                else
                {
                    // Offsets are walked with the same step and end as the first grid pass. They
                    // start from a resource value when baseOffset is below a bound and from the
                    // truncated baseOffset otherwise.
                    for (int labelOffset = baseOffset < ResourceConstants.ReadDouble(145732) ? ResourceConstants.ReadInt32(145740) : (int)baseOffset;
                         labelOffset <= (int)Math.Ceiling(rightLimit);
                         labelOffset += step)
                    {
                        lineStart = new Point2d(labelOffset - baseOffset, ResourceConstants.ReadDouble(145744));
                        // Offsets whose remainder, modulo a resource multiple of step, equals a
                        // resource value get the first text size, angle and justification, and all
                        // others get the second set. Every label is formatted with the same format
                        // string.
                        if (labelOffset % (ResourceConstants.ReadInt32(145760) * step) == ResourceConstants.ReadInt32(145764))
                        {
                            labelText = DrawingTextFactory.Invoke(nslLayer, basePoint, lineStart, ResourceConstants.ReadDouble(145768), ResourceConstants.ReadDouble(145776),
                                                                  labelOffset.ToString(StringTable.ReadInternedString(24620)), (AttachmentPoint)ResourceConstants.ReadInt32(145784), gridStyleId);
                            blockRecord.AppendEntity(labelText);
                            transaction.AddNewlyCreatedDBObject(labelText, true);
                            entities.Add(labelText);
                        }
                        else
                        {
                            labelText = DrawingTextFactory.Invoke(nslLayer, basePoint, lineStart, ResourceConstants.ReadDouble(145792), ResourceConstants.ReadDouble(145800),
                                                                  labelOffset.ToString(StringTable.ReadInternedString(24620)), (AttachmentPoint)ResourceConstants.ReadInt32(145808), gridStyleId);
                            blockRecord.AppendEntity(labelText);
                            transaction.AddNewlyCreatedDBObject(labelText, true);
                            entities.Add(labelText);
                        }
                    }

                    if (baseOffset < ResourceConstants.ReadDouble(145820))
                    {
                        // The negative side starts from a resource value and walks down to
                        // baseOffset rounded down, for example to -8 when baseOffset is -7.5.
                        for (int labelOffset = ResourceConstants.ReadInt32(145828); labelOffset >= (int)Math.Floor(baseOffset); labelOffset -= step)
                        {
                            lineStart = new Point2d(labelOffset - baseOffset, ResourceConstants.ReadDouble(145832));
                            // C# % keeps the sign of the left operand, so for negative offsets the
                            // remainder is zero or negative. With a multiple of 4, -8 % 4 is 0 and
                            // -6 % 4 is -2, and that decides which text settings each label gets.
                            if (labelOffset % (ResourceConstants.ReadInt32(145848) * step) == ResourceConstants.ReadInt32(145852))
                                labelText = DrawingTextFactory.Invoke(nslLayer, basePoint, lineStart, ResourceConstants.ReadDouble(145856), ResourceConstants.ReadDouble(145864),
                                                                      labelOffset.ToString(StringTable.ReadInternedString(24620)), (AttachmentPoint)ResourceConstants.ReadInt32(145872), gridStyleId);
                            else
                                labelText = DrawingTextFactory.Invoke(nslLayer, basePoint, lineStart, ResourceConstants.ReadDouble(145876), ResourceConstants.ReadDouble(145884),
                                                                      labelOffset.ToString(StringTable.ReadInternedString(24620)), (AttachmentPoint)ResourceConstants.ReadInt32(145892), gridStyleId);
                            blockRecord.AppendEntity(labelText);
                            transaction.AddNewlyCreatedDBObject(labelText, true);
                            entities.Add(labelText);
                        }
                    }
                }

                // ==================== Title ===========================
                cursor = new Point2d(sectionExtent / ResourceConstants.ReadDouble(145912), panelHeight + ResourceConstants.ReadDouble(145920));
                string titleText = CrossSectionNameReader.Get(section);
                // The title text is the section's name, written in the title style above the panel
                // at an X equal to sectionExtent divided by a resource value.
                labelText = GridLabelFactory.Invoke(titleLayer, basePoint, cursor, ResourceConstants.ReadDouble(145928), ResourceConstants.ReadDouble(145936), titleText, titleStyleId);
                blockRecord.AppendEntity(labelText);
                transaction.AddNewlyCreatedDBObject(labelText, true);
                entities.Add(labelText);

                // The two title-layer texts by the centre line use the same kind of range test as
                // the centre line, with their own resource bounds. They sit above the panel, one
                // at X = -baseOffset and one a resource distance to its right.
                if (minOffset <= ResourceConstants.ReadDouble(145948) && maxOffset >= ResourceConstants.ReadDouble(145956))
                {
                    cursor = new Point2d(-SectionBaseReader.Get(section), panelHeight + ResourceConstants.ReadDouble(145972));
                    labelText = DrawingTextFactory.Invoke(titleLayer, basePoint, cursor, ResourceConstants.ReadDouble(145980), ResourceConstants.ReadDouble(145988),
                                                          StringTable.ReadInternedString(161549), (AttachmentPoint)ResourceConstants.ReadInt32(145996), titleStyleId);
                    blockRecord.AppendEntity(labelText);
                    transaction.AddNewlyCreatedDBObject(labelText, true);
                    entities.Add(labelText);
                    cursor = new Point2d(-SectionBaseReader.Get(section) + ResourceConstants.ReadDouble(146004), panelHeight + ResourceConstants.ReadDouble(146012));
                    labelText = DrawingTextFactory.Invoke(titleLayer, basePoint, cursor, ResourceConstants.ReadDouble(146020), ResourceConstants.ReadDouble(146028),
                                                          StringTable.ReadInternedString(161552), (AttachmentPoint)ResourceConstants.ReadInt32(146036), titleStyleId);
                    blockRecord.AppendEntity(labelText);
                    transaction.AddNewlyCreatedDBObject(labelText, true);
                    entities.Add(labelText);
                }

                if (drawTable)
                {
                    // The two table headings take fixed positions from resource values, so they do
                    // not move with the panel width.
                    cursor = new Point2d(ResourceConstants.ReadDouble(146076), ResourceConstants.ReadDouble(146084));
                    labelText = DrawingTextFactory.Invoke(nslLayer, basePoint, cursor, ResourceConstants.ReadDouble(146092), ResourceConstants.ReadDouble(146100),
                                                          StringTable.ReadInternedString(29205), (AttachmentPoint)ResourceConstants.ReadInt32(146108), titleStyleId);
                    blockRecord.AppendEntity(labelText);
                    transaction.AddNewlyCreatedDBObject(labelText, true);
                    entities.Add(labelText);
                    cursor = new Point2d(ResourceConstants.ReadDouble(146116), ResourceConstants.ReadDouble(146124));
                    labelText = DrawingTextFactory.Invoke(nslLayer, basePoint, cursor, ResourceConstants.ReadDouble(146132), ResourceConstants.ReadDouble(146140),
                                                          StringTable.ReadInternedString(161555), (AttachmentPoint)ResourceConstants.ReadInt32(146148), titleStyleId);
                    blockRecord.AppendEntity(labelText);
                    transaction.AddNewlyCreatedDBObject(labelText, true);
                    entities.Add(labelText);

                    cursor = new Point2d(ResourceConstants.ReadDouble(146188), panelHeight + ResourceConstants.ReadDouble(146196));
                    // The left side label above the panel is written only when minOffset is at or
                    // below a resource bound. The right one, placed a resource distance in from
                    // panelWidth, is written only when maxOffset is above another. Each cursor is
                    // set even when its label is skipped.
                    if (minOffset <= ResourceConstants.ReadDouble(146204))
                    {
                        labelText = DrawingTextFactory.Invoke(nslLayer, basePoint, cursor, ResourceConstants.ReadDouble(146216), ResourceConstants.ReadDouble(146224),
                                                              StringTable.ReadInternedString(161568), (AttachmentPoint)ResourceConstants.ReadInt32(146232), titleStyleId);
                        blockRecord.AppendEntity(labelText);
                        transaction.AddNewlyCreatedDBObject(labelText, true);
                        entities.Add(labelText);
                    }
                    cursor = new Point2d(panelWidth - ResourceConstants.ReadDouble(146240), panelHeight + ResourceConstants.ReadDouble(146248));
                    if (maxOffset > ResourceConstants.ReadDouble(146256))
                    {
                        labelText = DrawingTextFactory.Invoke(nslLayer, basePoint, cursor, ResourceConstants.ReadDouble(146264), ResourceConstants.ReadDouble(146272),
                                                              StringTable.ReadInternedString(161575), (AttachmentPoint)ResourceConstants.ReadInt32(146280), titleStyleId);
                        blockRecord.AppendEntity(labelText);
                        transaction.AddNewlyCreatedDBObject(labelText, true);
                        entities.Add(labelText);
                    }

                    // One angle is shared by every text written for the label pairs.
                    double pairTextAngle = ResourceConstants.ReadDouble(146288);
                    // A null LabelPairs list draws no pair labels, just as an empty one does.
                    if (section.LabelPairs != null)
                    {
                        foreach (LabelPair pair in section.LabelPairs)
                        {
                            // pairPoint holds the pair's raw value in X, without the base shift.
                            // The text adds -baseOffset through pairTextPoint, and the line below
                            // gets the same shift through its displacement, so text and line share
                            // a column.
                            Point2d pairPoint = new Point2d(LabelPairRdGetter.Get(pair), ResourceConstants.ReadDouble(146296));
                            Point2d pairTextPoint = pairPoint + new Vector2d(-SectionBaseReader.Get(section), ResourceConstants.ReadDouble(146304));
                            // The first row shows the pair's elevation rounded to a resource-given
                            // number of decimals. Its justification depends on whether the pair's
                            // X value equals a resource value.
                            double pairValue = Math.Round(LabelPairElevationGetter.Get(pair), ResourceConstants.ReadInt32(146320));
                            labelText = DrawingTextFactory.Invoke(nslLayer, basePoint, pairTextPoint, ResourceConstants.ReadDouble(146312), pairTextAngle,
                                                                  pairValue.ToString(StringTable.ReadInternedString(89560)),
                                                                  (AttachmentPoint)(LabelPairRdGetter.Get(pair) == ResourceConstants.ReadDouble(146324) ? ResourceConstants.ReadInt32(146336) : ResourceConstants.ReadInt32(146332)),
                                                                  gridStyleId);
                            blockRecord.AppendEntity(labelText);
                            transaction.AddNewlyCreatedDBObject(labelText, true);
                            entities.Add(labelText);

                            Line pairLine = new Line();
                            cursor = Point2dTranslator.Invoke(pairPoint, new Vector2d(ResourceConstants.ReadDouble(146344), ResourceConstants.ReadDouble(146352)));
                            pairLine.StartPoint = new Point3d(cursor.X, cursor.Y, ResourceConstants.ReadDouble(146360));
                            cursor += new Vector2d(ResourceConstants.ReadDouble(146368), ResourceConstants.ReadDouble(146376));
                            pairLine.EndPoint = new Point3d(cursor.X, cursor.Y, ResourceConstants.ReadDouble(146384));
                            pairLine.Layer = tableLayer;
                            pairLine.ColorIndex = ResourceConstants.ReadInt32(146392);
                            // This displacement combines the move to basePoint with -baseOffset in
                            // X and resource values in Y and Z. The final loop removes only
                            // insertPoint, so that extra shift stays in the block.
                            pairLine.TransformBy(Matrix3d.Displacement((basePoint - Point3d.Origin)
                                                 + new Vector3d(-SectionBaseReader.Get(section), ResourceConstants.ReadDouble(146396), ResourceConstants.ReadDouble(146404))));
                            blockRecord.AppendEntity(pairLine);
                            transaction.AddNewlyCreatedDBObject(pairLine, true);
                            entities.Add(pairLine);

                            // The second row repeats the pattern at another resource Y. It shows
                            // the pair's X value itself, rounded and formatted with a different
                            // format string.
                            pairPoint = new Point2d(LabelPairRdGetter.Get(pair), ResourceConstants.ReadDouble(146416));
                            pairTextPoint = pairPoint + new Vector2d(-SectionBaseReader.Get(section), ResourceConstants.ReadDouble(146424));
                            pairValue = Math.Round(LabelPairRdGetter.Get(pair), ResourceConstants.ReadInt32(146440));
                            labelText = DrawingTextFactory.Invoke(nslLayer, basePoint, pairTextPoint, ResourceConstants.ReadDouble(146432), pairTextAngle,
                                                                  pairValue.ToString(StringTable.ReadInternedString(29420)),
                                                                  (AttachmentPoint)(LabelPairRdGetter.Get(pair) == ResourceConstants.ReadDouble(146444) ? ResourceConstants.ReadInt32(146456) : ResourceConstants.ReadInt32(146452)),
                                                                  gridStyleId);
                            blockRecord.AppendEntity(labelText);
                            transaction.AddNewlyCreatedDBObject(labelText, true);
                            entities.Add(labelText);

                            pairLine = new Line();
                            cursor = Point2dTranslator.Invoke(pairPoint, new Vector2d(ResourceConstants.ReadDouble(146464), ResourceConstants.ReadDouble(146472)));
                            pairLine.StartPoint = new Point3d(cursor.X, cursor.Y, ResourceConstants.ReadDouble(146480));
                            cursor += new Vector2d(ResourceConstants.ReadDouble(146488), ResourceConstants.ReadDouble(146496));
                            pairLine.EndPoint = new Point3d(cursor.X, cursor.Y, ResourceConstants.ReadDouble(146504));
                            pairLine.Layer = tableLayer;
                            pairLine.ColorIndex = ResourceConstants.ReadInt32(146512);
                            pairLine.TransformBy(Matrix3d.Displacement((basePoint - Point3d.Origin)
                                                 + new Vector3d(-SectionBaseReader.Get(section), ResourceConstants.ReadDouble(146516), ResourceConstants.ReadDouble(146524))));
                            blockRecord.AppendEntity(pairLine);
                            transaction.AddNewlyCreatedDBObject(pairLine, true);
                            entities.Add(pairLine);
                        }
                    }
                }

                // The profile, displaced long before, is appended only now, after every other
                // entity. It joins the list in time to be shifted back with the rest.
                entities.Add(profile);
                blockRecord.AppendEntity(profile);
                transaction.AddNewlyCreatedDBObject(profile, true);

                // This loop undoes the insertPoint part of the earlier displacement. For entities
                // moved by basePoint above, basePoint minus the origin plus the origin minus
                // insertPoint cancels in X and Y, leaving block-local coordinates that the
                // reference at insertPoint then places where the caller asked.
                foreach (Entity entity in entities)
                {
                    entity.TransformBy(Matrix3d.Displacement(Point3d.Origin - insertPoint));
                }

                // The reference to the new block is placed at insertPoint with the constructor's
                // default scale and rotation.
                BlockReference blockReference = new BlockReference(insertPoint, blockId);
                ResultBuffer blockData = new ResultBuffer();
                // The reference XData begins with the application name under a resource-given type
                // code.
                blockData.Add(new TypedValue(ResourceConstants.ReadInt32(146540), CYLAVIO.Settings.XdataApps.xdataXLSECapp));

                string offsetList = "";
                string elevationList = "";
                int pointCount = ResourceConstants.ReadInt32(146544);

                foreach (offElv point in SectionOffsetElevationReader.Get(section))
                {
                    string nextOffsets;
                    if (pointCount != 0)
                    {
                        nextOffsets = offsetList + StringTable.ReadInternedString(29358) + OffElvOffsetReader.Get(point).ToString();
                    }
                    else
                    {
                        nextOffsets = offsetList + OffElvOffsetReader.Get(point).ToString();
                    }
                    offsetList = nextOffsets;

                    string nextElevations;
                    if (pointCount != 0)
                    {
                        nextElevations = elevationList + StringTable.ReadInternedString(29358) + OffElvElevationReader.Get(point).ToString();
                    }
                    else
                    {
                        nextElevations = elevationList + OffElvElevationReader.Get(point).ToString();
                    }
                    elevationList = nextElevations;
                    pointCount += ResourceConstants.ReadInt32(146548);
                }

                // The recorded values are the section name, the scale, the resolved datum rather
                // than the caller's, gridSpacing as passed rather than the truncated step, each
                // flag as one of two strings, the base offset, sectionLabel and the station, all
                // stored as strings.
                blockData.Add(new TypedValue(ResourceConstants.ReadInt32(146552), CrossSectionNameReader.Get(section)));
                blockData.Add(new TypedValue(ResourceConstants.ReadInt32(146556), verticalScale.ToString()));
                blockData.Add(new TypedValue(ResourceConstants.ReadInt32(146560), datum.ToString()));
                blockData.Add(new TypedValue(ResourceConstants.ReadInt32(146564), gridSpacing.ToString()));
                blockData.Add(new TypedValue(ResourceConstants.ReadInt32(146568), drawTable ? StringTable.ReadInternedString(29082) : StringTable.ReadInternedString(24620)));
                blockData.Add(new TypedValue(ResourceConstants.ReadInt32(146572), drawGrid ? StringTable.ReadInternedString(29082) : StringTable.ReadInternedString(24620)));
                blockData.Add(new TypedValue(ResourceConstants.ReadInt32(146576), SectionBaseReader.Get(section).ToString()));
                blockData.Add(new TypedValue(ResourceConstants.ReadInt32(146580), sectionLabel));
                blockData.Add(new TypedValue(ResourceConstants.ReadInt32(146584), SectionStationReader.Get(section).ToString()));

                // The reference is appended to model space and given its XData before it is
                // registered with the transaction. Commit then writes the block definition, its
                // entities and the reference together.
                modelSpace.AppendEntity(blockReference);
                blockReference.XData = blockData;
                transaction.AddNewlyCreatedDBObject(blockReference, true);
                transaction.Commit();
            }
            finally
            {
                // Dispose runs whether or not Commit was reached.
                if (transaction != null) transaction.Dispose();
            }
        }
    }
}
