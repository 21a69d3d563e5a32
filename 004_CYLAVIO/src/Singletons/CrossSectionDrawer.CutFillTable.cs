/*
 * Builds a table of record values from polylines and single-line texts and inserts it into the
 * active drawing as one named group. Layout sizes, colours and flags are read from
 * ResourceConstants first, and the table's width and height are derived from them and from the
 * record count. The outline, separators, headings and one text per cell are then collected into a
 * single entity list. Each text is moved through the current UCS matrix as it is placed, while the
 * polylines are moved in one pass at the end. The finished list goes to EntityBatchInserter with a
 * computed scale, and the returned ids are grouped under a generated name.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using LanlaZa.ApplicationServices;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using CYLAVIO.Models.Topography;
using CYLAVIO.Settings;

namespace Singletons {
    internal partial class CrossSectionDrawer {
        /// <summary>
        /// Builds every entity in memory first and touches the drawing only through
        /// EntityBatchInserter and ObjectIdGroupCreator at the end. records.Count sets the number
        /// of body rows and row separators. insertionPoint and scale are used only for the final
        /// insertion.
        /// </summary>
        public static void DrawCrossSection(System.Collections.ObjectModel.ObservableCollection<CYLAVIO.Models.Topography.CutFillRecord> records, Teigha.Geometry.Point3d insertionPoint, double scale) {
            // All sizes are read once here and reused throughout. headerRows is a double
            // multiplied by rowHeight, so the header band is headerRows * rowHeight tall and every
            // line and text below it is offset from that depth.
            double headerRows = ResourceConstants.ReadDouble(134644);
            int gridColor = ResourceConstants.ReadInt32(134652);
            // Column spans are counted in units of columnWidth, so each column's horizontal extent
            // is its span times columnWidth.
            double columnWidth = ResourceConstants.ReadDouble(134656);
            double firstColumnSpan = ResourceConstants.ReadDouble(134664);
            double rowHeight = ResourceConstants.ReadDouble(134672);
            int secondColumnSpan = ResourceConstants.ReadInt32(134688);
            int thirdColumnSpan = ResourceConstants.ReadInt32(134692);
            // The UCS matrix is read from the active document's editor, so an active document must
            // exist. The same matrix is applied to texts as they are placed and to polylines just
            // before insertion.
            Teigha.Geometry.Matrix3d ucs = LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Editor.CurrentUserCoordinateSystem;
            System.Collections.Generic.List<Teigha.DatabaseServices.Entity> entities = new System.Collections.Generic.List<Teigha.DatabaseServices.Entity>();
            // Table width and height
            double tableWidth = (firstColumnSpan + secondColumnSpan + thirdColumnSpan) * columnWidth;
            // Width is the sum of the three spans times columnWidth; with hypothetical spans of 2,
            // 3 and 3 and a columnWidth of 10 it is 80. Height is records.Count plus a fixed extra
            // row count, times rowHeight.
            double tableHeight = (records.Count + ResourceConstants.ReadInt32(134696)) * rowHeight;
            // Table outline
            Teigha.DatabaseServices.Polyline polyline = new Teigha.DatabaseServices.Polyline();
            // Vertices are added as AddVertexAt(index, point, bulge, startWidth, endWidth). The
            // outline runs across to tableWidth and down to -tableHeight, so the table grows into
            // negative y and rows stack downward from its upper edge.
            polyline.AddVertexAt(ResourceConstants.ReadInt32(134700), new Teigha.Geometry.Point2d(ResourceConstants.ReadDouble(134704), ResourceConstants.ReadDouble(134712)), ResourceConstants.ReadDouble(134720), ResourceConstants.ReadDouble(134728), ResourceConstants.ReadDouble(134736));
            polyline.AddVertexAt(ResourceConstants.ReadInt32(134744), new Teigha.Geometry.Point2d(tableWidth, ResourceConstants.ReadDouble(134748)), ResourceConstants.ReadDouble(134756), ResourceConstants.ReadDouble(134764), ResourceConstants.ReadDouble(134772));
            polyline.AddVertexAt(ResourceConstants.ReadInt32(134780), new Teigha.Geometry.Point2d(tableWidth, -tableHeight), ResourceConstants.ReadDouble(134784), ResourceConstants.ReadDouble(134792), ResourceConstants.ReadDouble(134800));
            polyline.AddVertexAt(ResourceConstants.ReadInt32(134808), new Teigha.Geometry.Point2d(ResourceConstants.ReadDouble(134812), -tableHeight), ResourceConstants.ReadDouble(134820), ResourceConstants.ReadDouble(134828), ResourceConstants.ReadDouble(134836));
            // Closed is set from a stored flag compared with zero; when the flag is nonzero, the
            // fourth vertex joins back to the first.
            polyline.Closed = ResourceConstants.ReadInt32(134844) != 0;
            polyline.ColorIndex = ResourceConstants.ReadInt32(134848);
            entities.Add(polyline);
            // Column and header separators
            polyline = new Teigha.DatabaseServices.Polyline();
            // The two vertical separators start at the bottom of the header band (y = -rowHeight *
            // headerRows), not at the top edge, so only the outline crosses the header band. They
            // sit at firstColumnSpan * columnWidth and (firstColumnSpan + secondColumnSpan) *
            // columnWidth and run to the table bottom.
            polyline.AddVertexAt(ResourceConstants.ReadInt32(134852), new Teigha.Geometry.Point2d(firstColumnSpan * columnWidth, -rowHeight * headerRows), ResourceConstants.ReadDouble(134856), ResourceConstants.ReadDouble(134864), ResourceConstants.ReadDouble(134872));
            polyline.AddVertexAt(ResourceConstants.ReadInt32(134880), new Teigha.Geometry.Point2d(firstColumnSpan * columnWidth, -tableHeight), ResourceConstants.ReadDouble(134884), ResourceConstants.ReadDouble(134892), ResourceConstants.ReadDouble(134900));
            polyline.ColorIndex = gridColor;
            entities.Add(polyline);
            polyline = new Teigha.DatabaseServices.Polyline();
            polyline.AddVertexAt(ResourceConstants.ReadInt32(134908), new Teigha.Geometry.Point2d((firstColumnSpan + secondColumnSpan) * columnWidth, -rowHeight * headerRows), ResourceConstants.ReadDouble(134912), ResourceConstants.ReadDouble(134920), ResourceConstants.ReadDouble(134928));
            polyline.AddVertexAt(ResourceConstants.ReadInt32(134936), new Teigha.Geometry.Point2d((firstColumnSpan + secondColumnSpan) * columnWidth, -tableHeight), ResourceConstants.ReadDouble(134940), ResourceConstants.ReadDouble(134948), ResourceConstants.ReadDouble(134956));
            polyline.ColorIndex = gridColor;
            entities.Add(polyline);
            polyline = new Teigha.DatabaseServices.Polyline();
            // This horizontal line closes the header band. The next one sits one rowHeight lower
            // and closes the column-heading row.
            polyline.AddVertexAt(ResourceConstants.ReadInt32(134964), new Teigha.Geometry.Point2d(ResourceConstants.ReadDouble(134968), -rowHeight * headerRows), ResourceConstants.ReadDouble(134976), ResourceConstants.ReadDouble(134984), ResourceConstants.ReadDouble(134992));
            polyline.AddVertexAt(ResourceConstants.ReadInt32(135000), new Teigha.Geometry.Point2d(tableWidth, -rowHeight * headerRows), ResourceConstants.ReadDouble(135004), ResourceConstants.ReadDouble(135012), ResourceConstants.ReadDouble(135020));
            polyline.ColorIndex = gridColor;
            entities.Add(polyline);
            polyline = new Teigha.DatabaseServices.Polyline();
            polyline.AddVertexAt(ResourceConstants.ReadInt32(135028), new Teigha.Geometry.Point2d(ResourceConstants.ReadDouble(135032), -rowHeight * headerRows - rowHeight), ResourceConstants.ReadDouble(135040), ResourceConstants.ReadDouble(135048), ResourceConstants.ReadDouble(135056));
            polyline.AddVertexAt(ResourceConstants.ReadInt32(135064), new Teigha.Geometry.Point2d(tableWidth, -rowHeight * headerRows - rowHeight), ResourceConstants.ReadDouble(135068), ResourceConstants.ReadDouble(135076), ResourceConstants.ReadDouble(135084));
            polyline.ColorIndex = gridColor;
            entities.Add(polyline);
            // Draws one horizontal line per record at y = -rowHeight * (headerRows + 1 + row);
            // with headerRows 2 and rowHeight 5, row 0 lands at -15 and row 1 at -20. The loop is
            // bounded by records.Count, so with no records and a non-negative start, nothing is
            // drawn here.
            for (int row = ResourceConstants.ReadInt32(135092); row < records.Count; row += ResourceConstants.ReadInt32(135160)) {
                polyline = new Teigha.DatabaseServices.Polyline();
                polyline.AddVertexAt(ResourceConstants.ReadInt32(135096), new Teigha.Geometry.Point2d(ResourceConstants.ReadDouble(135100), -rowHeight * headerRows - rowHeight - rowHeight * row), ResourceConstants.ReadDouble(135108), ResourceConstants.ReadDouble(135116), ResourceConstants.ReadDouble(135124));
                polyline.AddVertexAt(ResourceConstants.ReadInt32(135132), new Teigha.Geometry.Point2d(tableWidth, -rowHeight * headerRows - rowHeight - rowHeight * row), ResourceConstants.ReadDouble(135136), ResourceConstants.ReadDouble(135144), ResourceConstants.ReadDouble(135152));
                polyline.ColorIndex = gridColor;
                entities.Add(polyline);
            }
            Teigha.DatabaseServices.DBText titleText = new Teigha.DatabaseServices.DBText();
            // Every text uses this same style id; only colour, justification, height, string and
            // position differ from text to text.
            titleText.TextStyleId = TextStyleIds.XSEC_TS_LineCountId;
            titleText.ColorIndex = ResourceConstants.ReadInt32(135164);
            titleText.Justify = (Teigha.DatabaseServices.AttachmentPoint)ResourceConstants.ReadInt32(135168);
            // The title's x is tableWidth over a stored divisor and its y is -rowHeight *
            // headerRows over another divisor, which places it relative to the header band.
            Teigha.Geometry.Point3d position = new Teigha.Geometry.Point3d(
                tableWidth / ResourceConstants.ReadDouble(135172), -rowHeight * headerRows / ResourceConstants.ReadDouble(135180), ResourceConstants.ReadDouble(135188));
            // Text positions are built in UCS coordinates and converted to world here; the
            // polylines are passed through the same matrix before the final insert.
            DbTextPositionSetter.Place(titleText, position.TransformBy(ucs));
            titleText.TextString = StringTable.ReadInternedString(161290);
            titleText.Height = ResourceConstants.ReadDouble(135196);
            entities.Add(titleText);
            Teigha.DatabaseServices.DBText firstHeader = new Teigha.DatabaseServices.DBText();
            firstHeader.TextStyleId = TextStyleIds.XSEC_TS_LineCountId;
            firstHeader.ColorIndex = ResourceConstants.ReadInt32(135204);
            firstHeader.Justify = (Teigha.DatabaseServices.AttachmentPoint)ResourceConstants.ReadInt32(135208);
            // Division binds tighter than subtraction, so y is -rowHeight * headerRows minus
            // rowHeight / divisor. This is an offset into the row just below the header band, not
            // a fraction of the combined depth.
            position = new Teigha.Geometry.Point3d(
                firstColumnSpan * columnWidth / ResourceConstants.ReadDouble(135212), -rowHeight * headerRows - rowHeight / ResourceConstants.ReadDouble(135220), ResourceConstants.ReadDouble(135228));
            DbTextPositionSetter.Place(firstHeader, position.TransformBy(ucs));
            firstHeader.TextString = StringTable.ReadInternedString(102202);
            firstHeader.Height = ResourceConstants.ReadDouble(135236);
            entities.Add(firstHeader);
            Teigha.DatabaseServices.DBText secondHeader = new Teigha.DatabaseServices.DBText();
            secondHeader.TextStyleId = TextStyleIds.XSEC_TS_LineCountId;
            secondHeader.ColorIndex = ResourceConstants.ReadInt32(135244);
            secondHeader.Justify = (Teigha.DatabaseServices.AttachmentPoint)ResourceConstants.ReadInt32(135248);
            // Only secondColumnSpan * columnWidth is divided, so x is the second column's left
            // edge plus a fraction of that column's width.
            position = new Teigha.Geometry.Point3d(
                firstColumnSpan * columnWidth + secondColumnSpan * columnWidth / ResourceConstants.ReadDouble(135252), -rowHeight * headerRows - rowHeight / ResourceConstants.ReadDouble(135260), ResourceConstants.ReadDouble(135268));
            DbTextPositionSetter.Place(secondHeader, position.TransformBy(ucs));
            secondHeader.TextString = StringTable.ReadInternedString(161337);
            secondHeader.Height = ResourceConstants.ReadDouble(135276);
            entities.Add(secondHeader);
            Teigha.DatabaseServices.DBText thirdHeader = new Teigha.DatabaseServices.DBText();
            thirdHeader.TextStyleId = TextStyleIds.XSEC_TS_LineCountId;
            thirdHeader.ColorIndex = ResourceConstants.ReadInt32(135284);
            thirdHeader.Justify = (Teigha.DatabaseServices.AttachmentPoint)ResourceConstants.ReadInt32(135288);
            // The same precedence applies here: x is the summed widths of the first two columns
            // plus thirdColumnSpan * columnWidth over the divisor.
            position = new Teigha.Geometry.Point3d(
                firstColumnSpan * columnWidth + secondColumnSpan * columnWidth + thirdColumnSpan * columnWidth / ResourceConstants.ReadDouble(135292), -rowHeight * headerRows - rowHeight / ResourceConstants.ReadDouble(135300), ResourceConstants.ReadDouble(135308));
            DbTextPositionSetter.Place(thirdHeader, position.TransformBy(ucs));
            thirdHeader.TextString = StringTable.ReadInternedString(161358);
            thirdHeader.Height = ResourceConstants.ReadDouble(135316);
            entities.Add(thirdHeader);
            // Add table content rows
            double value;
            // Each record gets three texts on one row. The fixed count added to index in rowHeight
            // * (index + k) shifts data rows down past the heading rows, and the y offset inside
            // the row uses the same rowHeight / divisor pattern as the headings.
            for (int index = ResourceConstants.ReadInt32(135324); index < records.Count; index += ResourceConstants.ReadInt32(135524)) {
                Teigha.DatabaseServices.DBText firstCell = new Teigha.DatabaseServices.DBText();
                firstCell.TextStyleId = TextStyleIds.XSEC_TS_LineCountId;
                firstCell.ColorIndex = ResourceConstants.ReadInt32(135380);
                firstCell.Justify = (Teigha.DatabaseServices.AttachmentPoint)ResourceConstants.ReadInt32(135384);
                position = new Teigha.Geometry.Point3d(
                    firstColumnSpan * columnWidth / ResourceConstants.ReadDouble(135388), -rowHeight * headerRows - rowHeight * (index + ResourceConstants.ReadInt32(135396)) - rowHeight / ResourceConstants.ReadDouble(135400), ResourceConstants.ReadDouble(135408));
                DbTextPositionSetter.Place(firstCell, position.TransformBy(ucs));
                // Math.Round takes a stored digit count, which must lie between 0 and 15 or it
                // throws. ToString then formats with the current culture, so the decimal separator
                // follows the machine settings.
                value = Math.Round(CutFillElevationGetter.GetFirst(records[index]), ResourceConstants.ReadInt32(135416));
                firstCell.TextString = value.ToString();
                firstCell.Height = ResourceConstants.ReadDouble(135420);
                entities.Add(firstCell);
                Teigha.DatabaseServices.DBText secondCell = new Teigha.DatabaseServices.DBText();
                secondCell.TextStyleId = TextStyleIds.XSEC_TS_LineCountId;
                secondCell.ColorIndex = ResourceConstants.ReadInt32(135428);
                secondCell.Justify = (Teigha.DatabaseServices.AttachmentPoint)ResourceConstants.ReadInt32(135432);
                position = new Teigha.Geometry.Point3d(
                    firstColumnSpan * columnWidth + secondColumnSpan * columnWidth / ResourceConstants.ReadDouble(135436), -rowHeight * headerRows - rowHeight * (index + ResourceConstants.ReadInt32(135444)) - rowHeight / ResourceConstants.ReadDouble(135448), ResourceConstants.ReadDouble(135456));
                DbTextPositionSetter.Place(secondCell, position.TransformBy(ucs));
                // Shows the value from CutFillVolumeGetter.GetSecond for the same record, rounded
                // with its own stored digit count.
                value = Math.Round(CutFillVolumeGetter.GetSecond(records[index]), ResourceConstants.ReadInt32(135464));
                secondCell.TextString = value.ToString();
                secondCell.Height = ResourceConstants.ReadDouble(135468);
                entities.Add(secondCell);
                Teigha.DatabaseServices.DBText thirdCell = new Teigha.DatabaseServices.DBText();
                thirdCell.TextStyleId = TextStyleIds.XSEC_TS_LineCountId;
                thirdCell.ColorIndex = ResourceConstants.ReadInt32(135476);
                thirdCell.Justify = (Teigha.DatabaseServices.AttachmentPoint)ResourceConstants.ReadInt32(135480);
                position = new Teigha.Geometry.Point3d(
                    firstColumnSpan * columnWidth + secondColumnSpan * columnWidth + thirdColumnSpan * columnWidth / ResourceConstants.ReadDouble(135484), -rowHeight * headerRows - rowHeight * (index + ResourceConstants.ReadInt32(135492)) - rowHeight / ResourceConstants.ReadDouble(135496), ResourceConstants.ReadDouble(135504));
                DbTextPositionSetter.Place(thirdCell, position.TransformBy(ucs));
                // Reads the third value through CutFillRecordFillVolumeReader.GetThird and rounds
                // it the same way. This is the last cell of the row before the loop moves to the
                // next index.
                value = Math.Round(CutFillRecordFillVolumeReader.GetThird(records[index]), ResourceConstants.ReadInt32(135512));
                thirdCell.TextString = value.ToString();
                thirdCell.Height = ResourceConstants.ReadDouble(135516);
                entities.Add(thirdCell);
            }
            // Change to LINE_TABLE_DATA for text and graphics
            foreach (Teigha.DatabaseServices.Entity entity in entities) {
                // Every entity, text and polyline alike, is put on LYR_LineTableData before
                // insertion.
                entity.Layer = CYLAVIO.Settings.Layers.LYR_LineTableData;
                // Only polylines are transformed here because each text already went through the
                // matrix inside Place; transforming a text again would apply the UCS twice.
                if (entity is Teigha.DatabaseServices.Polyline) { entity.TransformBy(ucs); }
            }
            // Dividing by tableWidth makes insertScale * tableWidth equal scale, so scale acts as
            // a target width. For example, with scale 60 and tableWidth 30, insertScale is 2.
            double insertScale = scale / tableWidth;
            LanlaZa.ApplicationServices.Document document = LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
            // The whole list goes in with insertionPoint and insertScale. The returned ids are
            // needed by the grouping step below.
            Teigha.DatabaseServices.ObjectIdCollection ids = EntityBatchInserter.Insert(document, entities, insertionPoint, insertScale);
            // The group name joins a fixed string prefix with an integer taken from the current
            // time through DateTimeMillisecondReader.
            string prefix = StringTable.ReadInternedString(126509);
            System.DateTime now = Clock.Now();
            int stamp = DateTimeMillisecondReader.GetComponent(ref now);
            ObjectIdGroupCreator.CreateGroup(ids, prefix + stamp.ToString());
        }
    }
}
