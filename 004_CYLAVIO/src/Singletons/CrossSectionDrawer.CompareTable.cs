/*
 * Draws a summary table for a cut/fill volume comparison into the active drawing. DrawCrossSection
 * makes sure the table layer and a text style exist, then reads the insertion point, target width,
 * compare flag and two surface names from the settings object. It builds border, divider and row
 * polylines plus label and value texts into one local list, laid out below the x axis with y
 * falling row by row. Text points are moved into the current UCS as they are set, while polylines
 * are moved only in the final loop. The list is then inserted at the chosen point, scaled to the
 * requested width, and grouped under a name built from a prefix and the current millisecond.
 */
using System.Collections.Generic;
using System.Linq;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons {
    internal partial class CrossSectionDrawer {
        /// <summary>
        /// Takes one volume record, whose four values fill the lower rows of the second column, and
        /// the compare settings that give the position, size, colours, surface names and mode.
        /// Returns nothing; the only results are the layer, the text style and the grouped entities
        /// added to the drawing. The compare flag decides the row count, where the column divider
        /// stops, and whether the colour key is drawn.
        /// </summary>
        public static void DrawCrossSection(CYLAVIO.Models.Topography.CutFillVolumeRecord cut, CYLAVIO.ViewModels.Topography_VMs.CompareTIN_VM setting) {
            // The document is used again later, to get the editor's UCS and to insert the finished
            // entities.
            var doc = SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication());
            var db = DocumentDatabaseGetter.GetDatabase(doc);

            // Table Layer and Text Style
            NamedLayerEnsurer.EnsureLayer(db, CYLAVIO.Settings.Layers.LYR_LineTableData, ResourceConstants.ReadInt32(133248) != 0, ResourceConstants.ReadInt32(133252) != 0);
            // The new style id is stored in a shared static setting, and every text below reads it
            // back from there. This line must therefore run before any text is built, and each
            // call overwrites the stored id.
            CYLAVIO.Settings.TextStyleIds.XSEC_TS_LineCountId = ObjectIdResolver.GetObjectId(TextStyleDataFactory.CreateTextStyle(CYLAVIO.Settings.TextStyles.tsLineCount, StringTable.ReadInternedString(72096), ResourceConstants.ReadInt32(133256) != 0, ResourceConstants.ReadInt32(133260) != 0, ResourceConstants.ReadDouble(133264), ResourceConstants.ReadDouble(133272)));

            // Setup Table Data
            Point3d outpt = TinCompareCenterPointReader.GetInsertionPoint(setting);
            // Read once here and divided by TableWidth at the end, so the drawn table takes this
            // width whatever the text lengths were.
            double targetWidth = CompareTinTableWidthReader.GetTableWidth(setting);
            // True selects the compare layout: another row count, a divider that stops short of
            // the bottom, and the two colour key entries.
            bool iscompare = TinCompareModeChecker.GetIsCompare(setting);
            // The two surface names are drawn as the first two values of the second column and
            // also decide that column's width.
            string HAStr = TinDatasetNameGetter.GetName(TinCompareFirstSurfaceReader.GetFirstSurface(setting));
            string VAStr = TinDatasetNameGetter.GetName(CompareTinSecondSurfaceReader.GetSecondSurface(setting));
            // These formatted label strings are only measured for the first column's width. The
            // drawn labels are built again below, where the first two also get a suffix appended,
            // so the suffix is not part of this measurement. The first entry is the title text.
            var riStrings = new List<string>();
            riStrings.Add(SlotHolder076.FormatValue(StringTable.ReadInternedString(161174)));
            riStrings.Add(SlotHolder076.FormatValue(StringTable.ReadInternedString(33929)));
            riStrings.Add(SlotHolder076.FormatValue(StringTable.ReadInternedString(33948)));
            riStrings.Add(SlotHolder076.FormatValue(StringTable.ReadInternedString(161016)));
            riStrings.Add(SlotHolder076.FormatValue(StringTable.ReadInternedString(161039)));
            riStrings.Add(SlotHolder076.FormatValue(StringTable.ReadInternedString(161062)));
            riStrings.Add(SlotHolder076.FormatValue(StringTable.ReadInternedString(161085)));
            // Holds only the two surface names; its longest entry can widen the second column.
            var miStrings = new List<string>();
            miStrings.Add(HAStr);
            miStrings.Add(VAStr);
            // A double, so the header band can be a fraction of a row; every y below starts at
            // -rowH * headerRows.
            double headerRows = ResourceConstants.ReadDouble(133280);
            int lineColor = ResourceConstants.ReadInt32(133288);
            double charWidth = ResourceConstants.ReadDouble(133292);
            double rowH = ResourceConstants.ReadDouble(133308);
            int secondColChars = ResourceConstants.ReadInt32(133324);

            // The list always holds seven entries, so Max never sees an empty sequence.
            int StringsMaxNo = riStrings.Max(item => item.Length);

            int MIStringsLength = miStrings.Max(item => item.Length);
            // The widening happens only when the longest name is strictly above the threshold. It
            // replaces the default column width rather than adding to it: a name of length L gives
            // secondColChars = L plus the padding constant, counted in characters and later
            // multiplied by charWidth.
            if (MIStringsLength > ResourceConstants.ReadInt32(133332)) { secondColChars = MIStringsLength + ResourceConstants.ReadInt32(133336); }
            // The first column width is multiplied by charWidth here, as the second column is, so
            // the two columns are measured in the same units.
            double firstColWidth = StringsMaxNo * charWidth;

            // This count multiplies rowH for the table height and bounds the horizontal line loop,
            // so it sets how many rows the table has.
            int columnToDraw = ResourceConstants.ReadInt32(133340);
            // Compare mode overrides the default count with its own constant.
            if (iscompare) { columnToDraw = ResourceConstants.ReadInt32(133344); }

            // Text alignment points are passed through the current UCS matrix before they are set.
            // Polylines are passed through the same matrix when they are put on the table layer.
            var mt_wcs2ucs = CurrentUcsMatrixGetter.GetCurrentUcs(SingletonHolder1052.GetEditor(doc));

            // Every entity goes into this one list, so the final loop can put them all on the
            // table layer and insert them in one batch.
            var ents = new List<Entity>();
            int labelColor = ResourceConstants.ReadInt32(133348);
            int valueColor = ResourceConstants.ReadInt32(133352);
            // The cut and fill colours come from the settings and are turned into colour indexes.
            // They are used only by the compare-mode colour key.
            int cutColor = ColourIndexResolver.GetColorIndex(TinCompareCutColorReader.GetCutColor(setting));
            int fillColor = ColourIndexResolver.GetColorIndex(CompareTinFillColorReader.GetFillColor(setting));
            // Example: firstColWidth 40 and secondColChars 30 with charWidth 2 give TableWidth 40
            // + 30 * 2 = 100.
            double TableWidth = firstColWidth + secondColChars * charWidth;
            // Example: 7 rows with rowH 5 give TableHeight 35, so the bottom edge of the border
            // lies at y = -35.
            double TableHeight = columnToDraw * rowH;

            // Draw outer boarders
            var CurrPlObj = EmptyPolylineFactory.CreatePolyline();
            // The outer border gets four vertices: two on the right edge at x = TableWidth and two
            // on the bottom edge at y = -TableHeight. The other coordinates, bulges and widths
            // come from constants.
            PolylineVertexAtIndexAdder.AddVertexAt(CurrPlObj, ResourceConstants.ReadInt32(133356), new Point2d(ResourceConstants.ReadDouble(133360), ResourceConstants.ReadDouble(133368)), ResourceConstants.ReadDouble(133376), ResourceConstants.ReadDouble(133384), ResourceConstants.ReadDouble(133392));
            PolylineVertexAtIndexAdder.AddVertexAt(CurrPlObj, ResourceConstants.ReadInt32(133400), new Point2d(TableWidth, ResourceConstants.ReadDouble(133404)), ResourceConstants.ReadDouble(133412), ResourceConstants.ReadDouble(133420), ResourceConstants.ReadDouble(133428));
            PolylineVertexAtIndexAdder.AddVertexAt(CurrPlObj, ResourceConstants.ReadInt32(133436), new Point2d(TableWidth, -TableHeight), ResourceConstants.ReadDouble(133440), ResourceConstants.ReadDouble(133448), ResourceConstants.ReadDouble(133456));
            PolylineVertexAtIndexAdder.AddVertexAt(CurrPlObj, ResourceConstants.ReadInt32(133464), new Point2d(ResourceConstants.ReadDouble(133468), -TableHeight), ResourceConstants.ReadDouble(133476), ResourceConstants.ReadDouble(133484), ResourceConstants.ReadDouble(133492));
            // Closing the polyline adds the fourth side, so only four vertices are needed.
            PolylineClosureLinetypeSetter.SetClosed(CurrPlObj, ResourceConstants.ReadInt32(133500) != 0);
            // The border takes its colour from its own constant, not from lineColor as the inner
            // lines do.
            EntityColorIndexSetter.SetColorIndex(CurrPlObj, ResourceConstants.ReadInt32(133504));
            ents.Add(CurrPlObj);

            // Draw column divider
            CurrPlObj = EmptyPolylineFactory.CreatePolyline();
            // The divider starts at the bottom of the header band, so the title area has no split.
            // Example: rowH 5 and headerRows 1 put its top at (firstColWidth, -5).
            PolylineVertexAtIndexAdder.AddVertexAt(CurrPlObj, ResourceConstants.ReadInt32(133508), new Point2d(firstColWidth, -rowH * headerRows), ResourceConstants.ReadDouble(133512), ResourceConstants.ReadDouble(133520), ResourceConstants.ReadDouble(133528));
            // In compare mode the divider ends rowH times a constant above the bottom instead of
            // at -TableHeight. This leaves the lowest part of the table undivided.
            if (iscompare) { PolylineVertexAtIndexAdder.AddVertexAt(CurrPlObj, ResourceConstants.ReadInt32(133536), new Point2d(firstColWidth, -TableHeight + rowH * ResourceConstants.ReadDouble(133540)), ResourceConstants.ReadDouble(133548), ResourceConstants.ReadDouble(133556), ResourceConstants.ReadDouble(133564)); }
            else { PolylineVertexAtIndexAdder.AddVertexAt(CurrPlObj, ResourceConstants.ReadInt32(133572), new Point2d(firstColWidth, -TableHeight), ResourceConstants.ReadDouble(133576), ResourceConstants.ReadDouble(133584), ResourceConstants.ReadDouble(133592)); }
            // The divider and the three sets of horizontal lines below all use the shared
            // lineColor.
            EntityColorIndexSetter.SetColorIndex(CurrPlObj, lineColor);
            ents.Add(CurrPlObj);

            CurrPlObj = EmptyPolylineFactory.CreatePolyline();
            // A full-width line along the bottom of the header band, at the same y where the
            // divider starts.
            PolylineVertexAtIndexAdder.AddVertexAt(CurrPlObj, ResourceConstants.ReadInt32(133600), new Point2d(ResourceConstants.ReadDouble(133604), -rowH * headerRows), ResourceConstants.ReadDouble(133612), ResourceConstants.ReadDouble(133620), ResourceConstants.ReadDouble(133628));
            PolylineVertexAtIndexAdder.AddVertexAt(CurrPlObj, ResourceConstants.ReadInt32(133636), new Point2d(TableWidth, -rowH * headerRows), ResourceConstants.ReadDouble(133640), ResourceConstants.ReadDouble(133648), ResourceConstants.ReadDouble(133656));
            EntityColorIndexSetter.SetColorIndex(CurrPlObj, lineColor);
            ents.Add(CurrPlObj);

            CurrPlObj = EmptyPolylineFactory.CreatePolyline();
            // A second full-width line one row lower, which closes the first data row.
            PolylineVertexAtIndexAdder.AddVertexAt(CurrPlObj, ResourceConstants.ReadInt32(133664), new Point2d(ResourceConstants.ReadDouble(133668), -rowH * headerRows - rowH), ResourceConstants.ReadDouble(133676), ResourceConstants.ReadDouble(133684), ResourceConstants.ReadDouble(133692));
            PolylineVertexAtIndexAdder.AddVertexAt(CurrPlObj, ResourceConstants.ReadInt32(133700), new Point2d(TableWidth, -rowH * headerRows - rowH), ResourceConstants.ReadDouble(133704), ResourceConstants.ReadDouble(133712), ResourceConstants.ReadDouble(133720));
            EntityColorIndexSetter.SetColorIndex(CurrPlObj, lineColor);
            ents.Add(CurrPlObj);

            // Draw Horizontal lines
            for (int i = ResourceConstants.ReadInt32(133728); i < columnToDraw - ResourceConstants.ReadInt32(133800); i += ResourceConstants.ReadInt32(133796)) {
                CurrPlObj = EmptyPolylineFactory.CreatePolyline();
                PolylineVertexAtIndexAdder.AddVertexAt(CurrPlObj, ResourceConstants.ReadInt32(133732), new Point2d(ResourceConstants.ReadDouble(133736), -rowH * headerRows - rowH - rowH * i), ResourceConstants.ReadDouble(133744), ResourceConstants.ReadDouble(133752), ResourceConstants.ReadDouble(133760));
                PolylineVertexAtIndexAdder.AddVertexAt(CurrPlObj, ResourceConstants.ReadInt32(133768), new Point2d(TableWidth, -rowH * headerRows - rowH - rowH * i), ResourceConstants.ReadDouble(133772), ResourceConstants.ReadDouble(133780), ResourceConstants.ReadDouble(133788));
                EntityColorIndexSetter.SetColorIndex(CurrPlObj, lineColor);
                ents.Add(CurrPlObj);
            }

            // Draw Title
            var txt = DbTextFactory.Create2();
            DbTextStyleIdSetter.SetTextStyleId(txt, CYLAVIO.Settings.TextStyleIds.XSEC_TS_LineCountId);
            EntityColorIndexSetter.SetColorIndex(txt, ResourceConstants.ReadInt32(133804));
            // The justification is stored as an integer constant and cast to the AttachmentPoint
            // enum.
            DbTextJustifySetter.SetJustify(txt, (AttachmentPoint)ResourceConstants.ReadInt32(133808));
            // x is TableWidth divided by a constant and y is the header depth divided by a
            // constant, so the title point follows the table's computed size.
            var pt = new Point3d(TableWidth / ResourceConstants.ReadDouble(133812), -rowH * headerRows / ResourceConstants.ReadDouble(133820), ResourceConstants.ReadDouble(133828));
            // The point is moved into the current UCS before it is assigned, which is why the
            // final loop leaves text entities alone.
            DbTextPositionSetter.SetPosition(txt, Point3dMatrixTransformer.TransformBy(ref pt, mt_wcs2ucs));
            DbTextStringSetter.SetTextString(txt, SlotHolder076.FormatValue(StringTable.ReadInternedString(161174)));
            DbTextHeightColorSetter.SetHeight(txt, ResourceConstants.ReadDouble(133836));
            ents.Add(txt);

            // Draw Column 1
            txt = DbTextFactory.Create2();
            DbTextStyleIdSetter.SetTextStyleId(txt, CYLAVIO.Settings.TextStyleIds.XSEC_TS_LineCountId);
            EntityColorIndexSetter.SetColorIndex(txt, labelColor);
            DbTextJustifySetter.SetJustify(txt, (AttachmentPoint)ResourceConstants.ReadInt32(133844));
            pt = new Point3d(firstColWidth * ResourceConstants.ReadDouble(133848), -rowH * headerRows - rowH / ResourceConstants.ReadDouble(133856), ResourceConstants.ReadDouble(133864));
            DbTextPositionSetter.SetPosition(txt, Point3dMatrixTransformer.TransformBy(ref pt, mt_wcs2ucs));
            // The first two labels are the formatted strings with a common suffix appended; the
            // later labels are drawn as formatted.
            DbTextStringSetter.SetTextString(txt, SingletonHolder11812.CreateString(SlotHolder076.FormatValue(StringTable.ReadInternedString(33929)), StringTable.ReadInternedString(29128)));
            DbTextHeightColorSetter.SetHeight(txt, ResourceConstants.ReadDouble(133872));
            ents.Add(txt);

            txt = DbTextFactory.Create2();
            DbTextStyleIdSetter.SetTextStyleId(txt, CYLAVIO.Settings.TextStyleIds.XSEC_TS_LineCountId);
            EntityColorIndexSetter.SetColorIndex(txt, labelColor);
            DbTextJustifySetter.SetJustify(txt, (AttachmentPoint)ResourceConstants.ReadInt32(133880));
            // The rowH multiplier constant is what moves this label and each later one down into
            // its own row.
            pt = new Point3d(firstColWidth * ResourceConstants.ReadDouble(133884), -rowH * headerRows - rowH * ResourceConstants.ReadDouble(133892) - rowH / ResourceConstants.ReadDouble(133900), ResourceConstants.ReadDouble(133908));
            DbTextPositionSetter.SetPosition(txt, Point3dMatrixTransformer.TransformBy(ref pt, mt_wcs2ucs));
            DbTextStringSetter.SetTextString(txt, SingletonHolder11812.CreateString(SlotHolder076.FormatValue(StringTable.ReadInternedString(33948)), StringTable.ReadInternedString(29128)));
            DbTextHeightColorSetter.SetHeight(txt, ResourceConstants.ReadDouble(133916));
            ents.Add(txt);

            txt = DbTextFactory.Create2();
            DbTextStyleIdSetter.SetTextStyleId(txt, CYLAVIO.Settings.TextStyleIds.XSEC_TS_LineCountId);
            EntityColorIndexSetter.SetColorIndex(txt, labelColor);
            DbTextJustifySetter.SetJustify(txt, (AttachmentPoint)ResourceConstants.ReadInt32(133924));
            pt = new Point3d(firstColWidth * ResourceConstants.ReadDouble(133928), -rowH * headerRows - rowH * ResourceConstants.ReadDouble(133936) - rowH / ResourceConstants.ReadDouble(133944), ResourceConstants.ReadDouble(133952));
            DbTextPositionSetter.SetPosition(txt, Point3dMatrixTransformer.TransformBy(ref pt, mt_wcs2ucs));
            DbTextStringSetter.SetTextString(txt, SlotHolder076.FormatValue(StringTable.ReadInternedString(161016)));
            DbTextHeightColorSetter.SetHeight(txt, ResourceConstants.ReadDouble(133960));
            ents.Add(txt);

            txt = DbTextFactory.Create2();
            DbTextStyleIdSetter.SetTextStyleId(txt, CYLAVIO.Settings.TextStyleIds.XSEC_TS_LineCountId);
            EntityColorIndexSetter.SetColorIndex(txt, labelColor);
            DbTextJustifySetter.SetJustify(txt, (AttachmentPoint)ResourceConstants.ReadInt32(133968));
            pt = new Point3d(firstColWidth * ResourceConstants.ReadDouble(133972), -rowH * headerRows - rowH * ResourceConstants.ReadDouble(133980) - rowH / ResourceConstants.ReadDouble(133988), ResourceConstants.ReadDouble(133996));
            DbTextPositionSetter.SetPosition(txt, Point3dMatrixTransformer.TransformBy(ref pt, mt_wcs2ucs));
            DbTextStringSetter.SetTextString(txt, SlotHolder076.FormatValue(StringTable.ReadInternedString(161039)));
            DbTextHeightColorSetter.SetHeight(txt, ResourceConstants.ReadDouble(134004));
            ents.Add(txt);

            txt = DbTextFactory.Create2();
            DbTextStyleIdSetter.SetTextStyleId(txt, CYLAVIO.Settings.TextStyleIds.XSEC_TS_LineCountId);
            EntityColorIndexSetter.SetColorIndex(txt, labelColor);
            DbTextJustifySetter.SetJustify(txt, (AttachmentPoint)ResourceConstants.ReadInt32(134012));
            pt = new Point3d(firstColWidth * ResourceConstants.ReadDouble(134016), -rowH * headerRows - rowH * ResourceConstants.ReadDouble(134024) - rowH / ResourceConstants.ReadDouble(134032), ResourceConstants.ReadDouble(134040));
            DbTextPositionSetter.SetPosition(txt, Point3dMatrixTransformer.TransformBy(ref pt, mt_wcs2ucs));
            DbTextStringSetter.SetTextString(txt, SlotHolder076.FormatValue(StringTable.ReadInternedString(161062)));
            DbTextHeightColorSetter.SetHeight(txt, ResourceConstants.ReadDouble(134048));
            ents.Add(txt);

            txt = DbTextFactory.Create2();
            DbTextStyleIdSetter.SetTextStyleId(txt, CYLAVIO.Settings.TextStyleIds.XSEC_TS_LineCountId);
            EntityColorIndexSetter.SetColorIndex(txt, labelColor);
            DbTextJustifySetter.SetJustify(txt, (AttachmentPoint)ResourceConstants.ReadInt32(134056));
            pt = new Point3d(firstColWidth * ResourceConstants.ReadDouble(134060), -rowH * headerRows - rowH * ResourceConstants.ReadDouble(134068) - rowH / ResourceConstants.ReadDouble(134076), ResourceConstants.ReadDouble(134084));
            DbTextPositionSetter.SetPosition(txt, Point3dMatrixTransformer.TransformBy(ref pt, mt_wcs2ucs));
            DbTextStringSetter.SetTextString(txt, SlotHolder076.FormatValue(StringTable.ReadInternedString(161085)));
            DbTextHeightColorSetter.SetHeight(txt, ResourceConstants.ReadDouble(134092));
            ents.Add(txt);

            // The key swatches are sized from rowH, so they scale with the row height.
            double symbolSize = rowH * ResourceConstants.ReadDouble(134100);
            if (iscompare) {
                // Draw colour key
                Point2d symbolPt = default(Point2d);
                // The first key entry sits at a fraction of the first column's width, at a row
                // depth read from constants.
                Point2dAssigner.Set(ref symbolPt, firstColWidth * ResourceConstants.ReadDouble(134108), -rowH * headerRows - rowH * ResourceConstants.ReadDouble(134116) - rowH / ResourceConstants.ReadDouble(134124));
                CurrPlObj = EmptyPolylineFactory.CreatePolyline();
                // Polyline vertices take index, point, bulge, start width and end width. Setting
                // both widths to symbolSize turns the one short segment into a filled bar
                // symbolSize wide.
                PolylineVertexAtIndexAdder.AddVertexAt(CurrPlObj, ResourceConstants.ReadInt32(134132), symbolPt, ResourceConstants.ReadDouble(134136), symbolSize, symbolSize);
                // The second vertex lies symbolSize along x from the first (its y offset is a
                // constant), so the swatch is symbolSize long as well.
                PolylineVertexAtIndexAdder.AddVertexAt(CurrPlObj, ResourceConstants.ReadInt32(134144), Point2dVectorAdder.Add(symbolPt, new Vector2d(symbolSize, ResourceConstants.ReadDouble(134148))), ResourceConstants.ReadDouble(134156), symbolSize, symbolSize);
                // The cut colour goes on the swatch; the text beside it uses its own constant
                // colour.
                EntityColorIndexSetter.SetColorIndex(CurrPlObj, cutColor);
                ents.Add(CurrPlObj);
                // The swatch point is lifted to 3D and shifted by a symbolSize multiple in x, so
                // the key text sits beside the swatch.
                var symbolTextPt = Point3dVectorAdder.Add(new Point3d(Point2dCoordinateReader.GetX(ref symbolPt), Point2dXYAccessor.GetY(ref symbolPt), ResourceConstants.ReadDouble(134164)), new Vector3d(symbolSize * ResourceConstants.ReadDouble(134172), ResourceConstants.ReadDouble(134180), ResourceConstants.ReadDouble(134188)));
                txt = DbTextFactory.Create2();
                DbTextStyleIdSetter.SetTextStyleId(txt, CYLAVIO.Settings.TextStyleIds.XSEC_TS_LineCountId);
                EntityColorIndexSetter.SetColorIndex(txt, ResourceConstants.ReadInt32(134196));
                DbTextJustifySetter.SetJustify(txt, (AttachmentPoint)ResourceConstants.ReadInt32(134200));
                // Like the other texts, the key label is moved into the UCS here, when it is
                // placed.
                DbTextPositionSetter.SetPosition(txt, Point3dMatrixTransformer.TransformBy(ref symbolTextPt, mt_wcs2ucs));
                DbTextStringSetter.SetTextString(txt, SlotHolder076.FormatValue(StringTable.ReadInternedString(161197)));
                DbTextHeightColorSetter.SetHeight(txt, ResourceConstants.ReadDouble(134204));
                ents.Add(txt);

                // The second column's x is firstColWidth plus a fraction of the second column's
                // width. These are the same units as the border and divider, which also use
                // firstColWidth.
                Point2dAssigner.Set(ref symbolPt, firstColWidth + secondColChars * charWidth * ResourceConstants.ReadDouble(134212), -rowH * headerRows - rowH * ResourceConstants.ReadDouble(134220) - rowH / ResourceConstants.ReadDouble(134228));
                // The fill entry repeats the cut entry at the second column's x and its own
                // constants, in the fill colour.
                CurrPlObj = EmptyPolylineFactory.CreatePolyline();
                PolylineVertexAtIndexAdder.AddVertexAt(CurrPlObj, ResourceConstants.ReadInt32(134236), symbolPt, ResourceConstants.ReadDouble(134240), symbolSize, symbolSize);
                PolylineVertexAtIndexAdder.AddVertexAt(CurrPlObj, ResourceConstants.ReadInt32(134248), Point2dVectorAdder.Add(symbolPt, new Vector2d(symbolSize, ResourceConstants.ReadDouble(134252))), ResourceConstants.ReadDouble(134260), symbolSize, symbolSize);
                EntityColorIndexSetter.SetColorIndex(CurrPlObj, fillColor);
                ents.Add(CurrPlObj);
                // The text offset again comes from the swatch point plus a symbolSize multiple.
                symbolTextPt = Point3dVectorAdder.Add(new Point3d(Point2dCoordinateReader.GetX(ref symbolPt), Point2dXYAccessor.GetY(ref symbolPt), ResourceConstants.ReadDouble(134268)), new Vector3d(symbolSize * ResourceConstants.ReadDouble(134276), ResourceConstants.ReadDouble(134284), ResourceConstants.ReadDouble(134292)));
                txt = DbTextFactory.Create2();
                DbTextStyleIdSetter.SetTextStyleId(txt, CYLAVIO.Settings.TextStyleIds.XSEC_TS_LineCountId);
                EntityColorIndexSetter.SetColorIndex(txt, ResourceConstants.ReadInt32(134300));
                DbTextJustifySetter.SetJustify(txt, (AttachmentPoint)ResourceConstants.ReadInt32(134304));
                DbTextPositionSetter.SetPosition(txt, Point3dMatrixTransformer.TransformBy(ref symbolTextPt, mt_wcs2ucs));
                DbTextStringSetter.SetTextString(txt, SlotHolder076.FormatValue(StringTable.ReadInternedString(161220)));
                DbTextHeightColorSetter.SetHeight(txt, ResourceConstants.ReadDouble(134308));
                ents.Add(txt);
            }

            // Draw Column 2
            txt = DbTextFactory.Create2();
            DbTextStyleIdSetter.SetTextStyleId(txt, CYLAVIO.Settings.TextStyleIds.XSEC_TS_LineCountId);
            EntityColorIndexSetter.SetColorIndex(txt, valueColor);
            DbTextJustifySetter.SetJustify(txt, (AttachmentPoint)ResourceConstants.ReadInt32(134372));
            pt = new Point3d(firstColWidth + secondColChars * charWidth * ResourceConstants.ReadDouble(134376), -rowH * headerRows - rowH / ResourceConstants.ReadDouble(134384), ResourceConstants.ReadDouble(134392));
            DbTextPositionSetter.SetPosition(txt, Point3dMatrixTransformer.TransformBy(ref pt, mt_wcs2ucs));
            // The first surface name goes in the first data row.
            DbTextStringSetter.SetTextString(txt, HAStr);
            DbTextHeightColorSetter.SetHeight(txt, ResourceConstants.ReadDouble(134400));
            ents.Add(txt);

            txt = DbTextFactory.Create2();
            DbTextStyleIdSetter.SetTextStyleId(txt, CYLAVIO.Settings.TextStyleIds.XSEC_TS_LineCountId);
            EntityColorIndexSetter.SetColorIndex(txt, valueColor);
            DbTextJustifySetter.SetJustify(txt, (AttachmentPoint)ResourceConstants.ReadInt32(134408));
            pt = new Point3d(firstColWidth + secondColChars * charWidth * ResourceConstants.ReadDouble(134412), -rowH * headerRows - rowH * ResourceConstants.ReadDouble(134420) - rowH / ResourceConstants.ReadDouble(134428), ResourceConstants.ReadDouble(134436));
            DbTextPositionSetter.SetPosition(txt, Point3dMatrixTransformer.TransformBy(ref pt, mt_wcs2ucs));
            // The second surface name goes in the second row.
            DbTextStringSetter.SetTextString(txt, VAStr);
            DbTextHeightColorSetter.SetHeight(txt, ResourceConstants.ReadDouble(134444));
            ents.Add(txt);

            txt = DbTextFactory.Create2();
            DbTextStyleIdSetter.SetTextStyleId(txt, CYLAVIO.Settings.TextStyleIds.XSEC_TS_LineCountId);
            EntityColorIndexSetter.SetColorIndex(txt, valueColor);
            DbTextJustifySetter.SetJustify(txt, (AttachmentPoint)ResourceConstants.ReadInt32(134452));
            pt = new Point3d(firstColWidth + secondColChars * charWidth * ResourceConstants.ReadDouble(134456), -rowH * headerRows - rowH * ResourceConstants.ReadDouble(134464) - rowH / ResourceConstants.ReadDouble(134472), ResourceConstants.ReadDouble(134480));
            DbTextPositionSetter.SetPosition(txt, Point3dMatrixTransformer.TransformBy(ref pt, mt_wcs2ucs));
            // Math.Round uses banker's rounding by default, so with 0 digits 2.5 gives 2 and 3.5
            // gives 4. It throws if the digit count is outside 0 to 15. The rounded value is then
            // formatted as text.
            double value = System.Math.Round(CutFillVolumeCutReader.GetFirstValue(cut), ResourceConstants.ReadInt32(134488));
            DbTextStringSetter.SetTextString(txt, DoubleBoxer.Format(ref value));
            DbTextHeightColorSetter.SetHeight(txt, ResourceConstants.ReadDouble(134492));
            ents.Add(txt);

            txt = DbTextFactory.Create2();
            DbTextStyleIdSetter.SetTextStyleId(txt, CYLAVIO.Settings.TextStyleIds.XSEC_TS_LineCountId);
            EntityColorIndexSetter.SetColorIndex(txt, valueColor);
            DbTextJustifySetter.SetJustify(txt, (AttachmentPoint)ResourceConstants.ReadInt32(134500));
            pt = new Point3d(firstColWidth + secondColChars * charWidth * ResourceConstants.ReadDouble(134504), -rowH * headerRows - rowH * ResourceConstants.ReadDouble(134512) - rowH / ResourceConstants.ReadDouble(134520), ResourceConstants.ReadDouble(134528));
            DbTextPositionSetter.SetPosition(txt, Point3dMatrixTransformer.TransformBy(ref pt, mt_wcs2ucs));
            // The second value from the record, rounded the same way with its own digit constant.
            value = System.Math.Round(FillAreaReader.GetSecondValue(cut), ResourceConstants.ReadInt32(134536));
            DbTextStringSetter.SetTextString(txt, DoubleBoxer.Format(ref value));
            DbTextHeightColorSetter.SetHeight(txt, ResourceConstants.ReadDouble(134540));
            ents.Add(txt);

            txt = DbTextFactory.Create2();
            DbTextStyleIdSetter.SetTextStyleId(txt, CYLAVIO.Settings.TextStyleIds.XSEC_TS_LineCountId);
            EntityColorIndexSetter.SetColorIndex(txt, valueColor);
            DbTextJustifySetter.SetJustify(txt, (AttachmentPoint)ResourceConstants.ReadInt32(134548));
            pt = new Point3d(firstColWidth + secondColChars * charWidth * ResourceConstants.ReadDouble(134552), -rowH * headerRows - rowH * ResourceConstants.ReadDouble(134560) - rowH / ResourceConstants.ReadDouble(134568), ResourceConstants.ReadDouble(134576));
            DbTextPositionSetter.SetPosition(txt, Point3dMatrixTransformer.TransformBy(ref pt, mt_wcs2ucs));
            // The third value from the record goes in the next row.
            value = System.Math.Round(VolumeRecordCutVolumeGetter.GetThirdValue(cut), ResourceConstants.ReadInt32(134584));
            DbTextStringSetter.SetTextString(txt, DoubleBoxer.Format(ref value));
            DbTextHeightColorSetter.SetHeight(txt, ResourceConstants.ReadDouble(134588));
            ents.Add(txt);

            txt = DbTextFactory.Create2();
            DbTextStyleIdSetter.SetTextStyleId(txt, CYLAVIO.Settings.TextStyleIds.XSEC_TS_LineCountId);
            EntityColorIndexSetter.SetColorIndex(txt, valueColor);
            DbTextJustifySetter.SetJustify(txt, (AttachmentPoint)ResourceConstants.ReadInt32(134596));
            pt = new Point3d(firstColWidth + secondColChars * charWidth * ResourceConstants.ReadDouble(134600), -rowH * headerRows - rowH * ResourceConstants.ReadDouble(134608) - rowH / ResourceConstants.ReadDouble(134616), ResourceConstants.ReadDouble(134624));
            DbTextPositionSetter.SetPosition(txt, Point3dMatrixTransformer.TransformBy(ref pt, mt_wcs2ucs));
            // The fourth and last value from the record, with its own digit constant.
            value = System.Math.Round(FillVolumeReader.GetFourthValue(cut), ResourceConstants.ReadInt32(134632));
            DbTextStringSetter.SetTextString(txt, DoubleBoxer.Format(ref value));
            DbTextHeightColorSetter.SetHeight(txt, ResourceConstants.ReadDouble(134636));
            ents.Add(txt);

            // Every entity, texts and polylines alike, goes on the table layer.
            foreach (var e in ents) {
                EntityLayerSetter.SetLayer(e, CYLAVIO.Settings.Layers.LYR_LineTableData);
                // Only polylines are transformed here, because each text point was already moved
                // into the UCS when it was set. Transforming the texts again would apply the
                // matrix twice.
                if (e is Polyline) { e.TransformBy(mt_wcs2ucs); }
            }

            // Insert the table scaled to the requested width and group it
            double scale = targetWidth / TableWidth;
            // The batch is placed at the settings' insertion point with the computed scale; the
            // returned ids are what gets grouped.
            var tableIds = EntityBatchInserter.InsertEntities(doc, ents, outpt, scale);
            string groupPrefix = StringTable.ReadInternedString(161243);
            var created_time = Clock.GetNow();
            // Only the millisecond part of the current time (0 to 999) is taken, not the full
            // timestamp.
            int stamp = DateTimeMillisecondReader.GetMillisecond(ref created_time);
            // The group name is the prefix followed by that millisecond number, and every entity
            // inserted by this call is put in the group.
            ObjectIdGroupCreator.CreateGroup(tableIds, SingletonHolder11812.CreateString(groupPrefix, IntegerToStringConverter.Format(ref stamp)));
        }
    }
}
