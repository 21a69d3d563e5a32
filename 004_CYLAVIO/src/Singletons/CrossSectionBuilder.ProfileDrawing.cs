/*
 * Builds a cross-section profile drawing as a new block definition and inserts one reference to it
 * in model space. Offsets are shifted by leftExtension minus StartOffset and scaled by hFactor,
 * while elevations are measured from baseElevation and scaled by vFactor. This lays the drawing
 * out in block-local coordinates where baseElevation sits at Y 0. Layers are created first; then,
 * inside one document lock and transaction, the frame, ground line, title, grids, elevation labels
 * and header, label table and table outline are appended to the block in that order. The reference
 * then gets stored style settings and XData describing the section, and its id is returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanlaZa.ApplicationServices;
using CYLAVIO.Enums;
using CYLAVIO.Models.Topography;
using CYLAVIO.Settings;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    internal partial class CrossSectionBuilder
    {
        /// <summary>
        /// insertPoint only moves the finished block reference, so the block contents keep their
        /// local layout, and description is only copied into the XData. Which parts get drawn
        /// depends on flags in xSection.Settings. If anything inside the transaction throws, the
        /// transaction is disposed without Commit, so the block and reference created in it are not
        /// kept.
        /// </summary>
        public static ObjectId DrawProfile(XSection xSection, Point3d insertPoint, string description = "", double scale = -1d)
        {
            Database db = HostApplicationServices.WorkingDatabase;
            var settings = xSection.Settings;
            double labelGap = settings.LabelGap;
            double rightExtension = settings.RightExtension;
            double leftExtension = settings.LeftExtension;
            double hFactor = ResourceConstants.ReadDouble(143004);
            double vFactor = settings.VerticalScale;
            // OffsetElevations must hold at least one point, because Min and Max throw
            // InvalidOperationException on an empty sequence. Example: elevations 101.3 to 108.2
            // with TopMargin 2 give minElevation 101 and maxElevation 109 + 2 = 111.
            double minElevation = Math.Floor(xSection.OffsetElevations.Min(e => e.Elevation));
            double maxElevation = Math.Ceiling(xSection.OffsetElevations.Max(e => e.Elevation)) + settings.TopMargin;
            // The base is floored before BottomMargin is taken off, so BaseElevation 99.7 with
            // BottomMargin 1 gives 98. Every vertical coordinate below is (elevation -
            // baseElevation) * vFactor, so this value maps to Y 0.
            double baseElevation = Math.Floor(xSection.BaseElevation) - settings.BottomMargin;
            double minOffset = xSection.OffsetElevations.Min(e => e.Offset);
            double maxOffset = xSection.OffsetElevations.Max(e => e.Offset);
            double heightRange = maxElevation - minElevation;
            // width is in section units before scaling: offsets -12.4 to 15.3 with both extensions
            // 5 give 5 + Math.Round(27.7) + 5 = 38. Math.Round uses banker's rounding by default,
            // so a span of 26.5 rounds to 26, not 27.
            double width = leftExtension + Math.Round(maxOffset - minOffset) + rightExtension;
            // Math.Floor rounds toward negative infinity, so minOffset -12.4 gives -12.4 - (-13) =
            // 0.6 and 3.25 gives 0.25. One branch of the vertical grid starts from this fraction.
            double offsetFraction = minOffset - Math.Floor(minOffset);
            // When both comparisons against stored values match, heightRange is remeasured from
            // baseElevation instead of minElevation. With the numbers above that is 111 - 98 = 13
            // rather than 111 - 101 = 10, and frameHeight follows whichever range is left here.
            if ((baseElevation == ResourceConstants.ReadDouble(143020) ? 1 : 0) == ResourceConstants.ReadInt32(143028))
            {
                if ((!(baseElevation <= minElevation) ? 1 : 0) == ResourceConstants.ReadInt32(143032))
                {
                    heightRange = maxElevation - baseElevation;
                }
            }
            // Frame sizes are in scaled drawing units: a height range of 13 with vFactor 10 gives
            // a frame 130 high. hFactor comes from stored constants, while vFactor comes from the
            // settings.
            double frameWidth = width * hFactor;
            double frameHeight = heightRange * vFactor;
            double lineWidth = settings.GroundLineWidth;
            // yPos collects the title's vertical distance from the frame, starting from a stored
            // value.
            double yPos = ResourceConstants.ReadDouble(143036);

            // Runs before the transaction opens and before any text below takes a style id from
            // TextStyleIds.
            CrossSectionBuilder2.ApplyTextStyles();
            // Layers are created ahead of the transaction so that each Layer assignment below
            // names an existing layer. The bool and short arguments come from stored constants,
            // and the optional layers are made only when their feature is switched on.
            DatabaseLayerAdder.CreateLayer(db, settings.TitleLayer, ResourceConstants.ReadInt32(143044) != 0, (short)ResourceConstants.ReadInt32(143048));
            DatabaseLayerAdder.CreateLayer(db, settings.GroundLayer, ResourceConstants.ReadInt32(143052) != 0, (short)ResourceConstants.ReadInt32(143056));
            DatabaseLayerAdder.CreateLayer(db, settings.FrameLayer, ResourceConstants.ReadInt32(143060) != 0, (short)ResourceConstants.ReadInt32(143064));
            DatabaseLayerAdder.CreateLayer(db, settings.ElevationRowLayer, ResourceConstants.ReadInt32(143068) != 0, (short)ResourceConstants.ReadInt32(143072));
            DatabaseLayerAdder.CreateLayer(db, settings.DistanceLabelLayer, ResourceConstants.ReadInt32(143076) != 0, (short)ResourceConstants.ReadInt32(143080));
            DatabaseLayerAdder.CreateLayer(db, settings.HorizontalGridLayer, ResourceConstants.ReadInt32(143084) != 0, (short)ResourceConstants.ReadInt32(143088));
            DatabaseLayerAdder.CreateLayer(db, settings.VerticalGridLayer, ResourceConstants.ReadInt32(143092) != 0, (short)ResourceConstants.ReadInt32(143096));
            if (settings.ShowElevationLabels) DatabaseLayerAdder.CreateLayer(db, settings.ElevationLabelLayer, ResourceConstants.ReadInt32(143100) != 0, (short)ResourceConstants.ReadInt32(143104));
            if ((settings.ShowLabelTable ? 1 : 0) == ResourceConstants.ReadInt32(143108)) DatabaseLayerAdder.CreateLayer(db, settings.StationLabelLayer, ResourceConstants.ReadInt32(143112) != 0, (short)ResourceConstants.ReadInt32(143116));
            if (settings.ShowFourthRow) DatabaseLayerAdder.CreateLayer(db, settings.FourthRowLayer, ResourceConstants.ReadInt32(143120) != 0, (short)ResourceConstants.ReadInt32(143124));
            if (settings.ShowThirdRow) DatabaseLayerAdder.CreateLayer(db, settings.ThirdRowLayer, ResourceConstants.ReadInt32(143128) != 0, (short)ResourceConstants.ReadInt32(143132));

            ObjectId id = ObjectId.Null;
            List<double> headerXs = new List<double>();
            Document doc = Application.DocumentManager.MdiActiveDocument;
            // The active document stays locked for the whole transaction because the block table
            // and model space are modified. The lock and the transaction are both disposed when
            // the using block ends.
            using (DocumentLock docLock = doc.LockDocument())
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                // Open modes come from stored constants. The block table is upgraded to write
                // before Add further down.
                BlockTable bt = tr.GetObject(db.BlockTableId, (OpenMode)ResourceConstants.ReadInt32(143136)) as BlockTable;
                BlockTableRecord cs = tr.GetObject(bt[BlockTableRecord.ModelSpace], (OpenMode)ResourceConstants.ReadInt32(143140)) as BlockTableRecord;
                // The new block definition receives every entity drawn below in local coordinates;
                // only a reference to it goes into model space.
                BlockTableRecord block = new BlockTableRecord();

                DateTime now = DateTime.Now;
                int number = now.Millisecond;
                // An initial name is built from an interned prefix, the formatted section name
                // with one character swapped for another, a separator and the current millisecond.
                // The loop below then replaces it with blockName.
                block.Name = string.Concat(
                    StringTable.ReadInternedString(161661),
                    SingletonHolder06815.FormatMessage(xSection.Name.Replace((char)ResourceConstants.ReadInt32(143144), (char)ResourceConstants.ReadInt32(143148))),
                    StringTable.ReadInternedString(29131),
                    number.ToString());
                // ErrFound starts from a stored flag and keeps the loop running until
                // bt.Has(blockName) gives the result that the stored value expects. Each pass
                // multiplies the current millisecond by a random factor to vary the trailing
                // number of the candidate name.
                bool ErrFound = ResourceConstants.ReadInt32(143152) != 0;
                string blockName = "";
                while (ErrFound)
                {
                    Random random = new Random();
                    int ranInt = random.Next(ResourceConstants.ReadInt32(143156), ResourceConstants.ReadInt32(143160));
                    string prefix = StringTable.ReadInternedString(161661);
                    string sectionName = SingletonHolder06815.FormatMessage(xSection.Name.Replace((char)ResourceConstants.ReadInt32(143164), (char)ResourceConstants.ReadInt32(143168)));
                    string separator = StringTable.ReadInternedString(29131);
                    now = DateTime.Now;
                    number = now.Millisecond * ranInt;
                    blockName = string.Concat(prefix, sectionName, separator, number.ToString());
                    if ((bt.Has(blockName) ? 1 : 0) == ResourceConstants.ReadInt32(143172))
                    {
                        ErrFound = ResourceConstants.ReadInt32(143176) != 0;
                    }
                }
                block.Name = blockName;
                // bt.Add needs the table open for write, so the table is upgraded only after the
                // name lookups. The block is added and registered with the transaction here,
                // before any entity is appended to it.
                bt.UpgradeOpen();
                ObjectId blockId = bt.Add(block);
                tr.AddNewlyCreatedDBObject(block, ResourceConstants.ReadInt32(143180) != 0);

                // The frame is a four-vertex polyline spanning frameWidth by frameHeight. Its
                // remaining coordinates, bulges and widths come from stored constants, and a
                // stored flag sets whether it is closed.
                Polyline plC = new Polyline();
                plC.AddVertexAt(ResourceConstants.ReadInt32(143184), new Point2d(ResourceConstants.ReadDouble(143188), ResourceConstants.ReadDouble(143196)), ResourceConstants.ReadDouble(143204), ResourceConstants.ReadDouble(143212), ResourceConstants.ReadDouble(143220));
                plC.AddVertexAt(ResourceConstants.ReadInt32(143228), new Point2d(frameWidth, ResourceConstants.ReadDouble(143232)), ResourceConstants.ReadDouble(143240), ResourceConstants.ReadDouble(143248), ResourceConstants.ReadDouble(143256));
                plC.AddVertexAt(ResourceConstants.ReadInt32(143264), new Point2d(frameWidth, frameHeight), ResourceConstants.ReadDouble(143268), ResourceConstants.ReadDouble(143276), ResourceConstants.ReadDouble(143284));
                plC.AddVertexAt(ResourceConstants.ReadInt32(143292), new Point2d(ResourceConstants.ReadDouble(143296), frameHeight), ResourceConstants.ReadDouble(143304), ResourceConstants.ReadDouble(143312), ResourceConstants.ReadDouble(143320));
                plC.Closed = ResourceConstants.ReadInt32(143328) != 0;
                plC.Layer = settings.FrameLayer;
                block.AppendEntity(plC);
                tr.AddNewlyCreatedDBObject(plC, ResourceConstants.ReadInt32(143332) != 0);

                // plC is reused for the ground line. Every later IntersectWith and
                // GetHorizontalGridLines call depends on it holding the ground line rather than
                // the frame, so it must not be reassigned before the grids are drawn.
                plC = new Polyline();

                foreach (offElv el in xSection.OffsetElevations)
                {
                    // Vertices are appended in list order, so the ground line follows
                    // OffsetElevations as stored, and an unsorted list would fold back on itself.
                    // A point whose Offset equals StartOffset lands at leftExtension * hFactor. Y
                    // uses the frame's base, so elevation 101.3 with base 98 and vFactor 10 gives
                    // 33.
                    plC.AddVertexAt(plC.NumberOfVertices, new Point2d((leftExtension + -xSection.StartOffset + el.Offset) * hFactor,
                        (el.Elevation - baseElevation) * vFactor), ResourceConstants.ReadDouble(143336), lineWidth, lineWidth);
                }
                plC.Layer = settings.GroundLayer;
                block.AppendEntity(plC);
                tr.AddNewlyCreatedDBObject(plC, ResourceConstants.ReadInt32(143344) != 0);

                string title0 = xSection.Name;
                // The title's placement depends on this value: one case puts the title above the
                // frame and another puts it below the label table. Any other value leaves pos at
                // the default origin point.
                TitleLocation centerY = settings.TitleLocation;
                Point3d pos = default(Point3d);
                if ((int)centerY == ResourceConstants.ReadInt32(143348))
                {
                    // Above the frame, the title is raised over frameHeight by a stored multiple
                    // of its own height, and its X is frameWidth divided by a stored value.
                    yPos += settings.TitleHeight * ResourceConstants.ReadDouble(143352);
                    pos = new Point3d(frameWidth / ResourceConstants.ReadDouble(143360), frameHeight + yPos, ResourceConstants.ReadDouble(143368));
                }
                else if ((int)centerY == ResourceConstants.ReadInt32(143376))
                {
                    // Below the frame, yPos adds the depth of each visible table row with its gaps
                    // so the title clears the table, and then a share of the title height. Without
                    // a table, only one gap and the label height are cleared. The point is then
                    // placed at -yPos.
                    if (settings.ShowLabelTable)
                    {
                        if (settings.ShowDistanceRow) yPos += settings.RowHeight + ResourceConstants.ReadDouble(143380) * labelGap;
                        if (settings.ShowElevationRow) yPos += settings.RowHeight + ResourceConstants.ReadDouble(143388) * labelGap;
                        if (settings.ShowThirdRow) yPos += settings.RowHeight;
                        if (settings.ShowFourthRow) yPos += settings.RowHeight;
                        yPos += settings.TitleHeight * ResourceConstants.ReadDouble(143396);
                    }
                    else
                    {
                        yPos += labelGap;
                        yPos += settings.LabelHeight;
                        yPos += settings.TitleHeight * ResourceConstants.ReadDouble(143404);
                    }
                    pos = new Point3d(frameWidth / ResourceConstants.ReadDouble(143412), -yPos, ResourceConstants.ReadDouble(143420));
                }

                DBText ctitle0 = new DBText();
                ctitle0.Justify = (AttachmentPoint)ResourceConstants.ReadInt32(143428);
                ctitle0.Position = pos;
                // Position and AlignmentPoint both get pos, so the text lands there whatever
                // justification the stored value selects. AdjustAlignment is called after the text
                // is registered so its geometry is worked out from these points.
                ctitle0.AlignmentPoint = pos;
                ctitle0.Height = settings.TitleHeight;
                ctitle0.TextString = (title0 != null) ? title0 : StringTable.ReadInternedString(161672);
                ctitle0.Layer = settings.TitleLayer;
                ctitle0.TextStyleId = TextStyleIds.Profile_TS_TITLE_id;
                block.AppendEntity(ctitle0);
                tr.AddNewlyCreatedDBObject(ctitle0, ResourceConstants.ReadInt32(143432) != 0);
                ctitle0.AdjustAlignment(db);

                Point3d ms;
                Point3d me;
                double wleft;
                if (settings.ShowHorizontalGrid)
                {
                    if ((settings.ClipHorizontalGrid ? 1 : 0) == ResourceConstants.ReadInt32(143444))
                    {
                        // This branch draws full-width lines from baseElevation every
                        // ElevationGridInterval. With base 98, interval 2 and maxElevation 111,
                        // lines are drawn at 98, 100 … 110; the do-while draws the base line
                        // first, and the loop stops before reaching maxElevation.
                        wleft = baseElevation;
                        do
                        {
                            ms = Point3d.Origin + new Vector3d(ResourceConstants.ReadDouble(143448), (wleft - baseElevation) * vFactor, ResourceConstants.ReadDouble(143456));
                            me = Point3d.Origin + new Vector3d(frameWidth, (wleft - baseElevation) * vFactor, ResourceConstants.ReadDouble(143464));
                            Line lineC = new Line(ms, me);
                            lineC.Layer = settings.HorizontalGridLayer;
                            block.AppendEntity(lineC);
                            tr.AddNewlyCreatedDBObject(lineC, ResourceConstants.ReadInt32(143472) != 0);

                            wleft += settings.ElevationGridInterval;
                        }
                        while (wleft < maxElevation);
                    }
                    else
                    {
                        // The other branch passes the ground line, one full-width line at the
                        // base, and a spacing of OffsetGridInterval * vFactor to
                        // GetHorizontalGridLines. It appends whatever lines come back; lineC
                        // itself is not appended here.
                        wleft = baseElevation;
                        double wgapGridsAboveX = settings.OffsetGridInterval * vFactor;
                        ms = Point3d.Origin + new Vector3d(ResourceConstants.ReadDouble(143476), (wleft - baseElevation) * vFactor, ResourceConstants.ReadDouble(143484));
                        me = Point3d.Origin + new Vector3d(frameWidth, (wleft - baseElevation) * vFactor, ResourceConstants.ReadDouble(143492));
                        Line lineC = new Line(ms, me);

                        List<Line> lines = ProfileHorizontalGridLineBuilder.GetHorizontalGridLines(plC, lineC, wgapGridsAboveX);
                        foreach (Line lE in lines)
                        {
                            lE.Layer = settings.HorizontalGridLayer;
                            block.AppendEntity(lE);
                            tr.AddNewlyCreatedDBObject(lE, ResourceConstants.ReadInt32(143500) != 0);
                        }
                    }
                }

                if (settings.ShowVerticalGrid)
                {
                    if ((settings.ClipVerticalGrid ? 1 : 0) == ResourceConstants.ReadInt32(143504))
                    {
                        // This branch draws full-height vertical lines from leftExtension +
                        // offsetFraction at OffsetGridInterval steps, so leftExtension 5 with
                        // offsetFraction 0.6 puts the first line at 5.6 * hFactor. The exit test
                        // compares wleft with Math.Ceiling(width - rightExtension) through a
                        // stored value, and the do-while draws at least one line.
                        wleft = leftExtension + offsetFraction;
                        do
                        {
                            ms = Point3d.Origin + new Vector3d(wleft * hFactor, ResourceConstants.ReadDouble(143508), ResourceConstants.ReadDouble(143516));
                            me = Point3d.Origin + new Vector3d(wleft * hFactor, frameHeight, ResourceConstants.ReadDouble(143524));
                            Line lineC = new Line(ms, me);
                            lineC.Layer = settings.VerticalGridLayer;
                            block.AppendEntity(lineC);
                            tr.AddNewlyCreatedDBObject(lineC, ResourceConstants.ReadInt32(143532) != 0);

                            wleft += settings.OffsetGridInterval;
                        }
                        while ((!(wleft <= Math.Ceiling(width - rightExtension)) ? 1 : 0) == ResourceConstants.ReadInt32(143536));
                    }
                    else
                    {
                        // Each step builds a full-height test line from the bottom and intersects
                        // it with the ground line. Only the piece from the bottom to one chosen
                        // intersection point is drawn, so the grid stops at the ground. Nothing is
                        // drawn for a step whose intersection count does not exceed the stored
                        // threshold.
                        wleft = ResourceConstants.ReadDouble(143540);
                        do
                        {
                            ms = Point3d.Origin + new Vector3d((wleft + leftExtension) * hFactor, ResourceConstants.ReadDouble(143548), ResourceConstants.ReadDouble(143556));
                            me = Point3d.Origin + new Vector3d((wleft + leftExtension) * hFactor, frameHeight, ResourceConstants.ReadDouble(143564));
                            Line lineC = new Line(ms, me);

                            try
                            {
                                Point3dCollection p3s = new Point3dCollection();
                                plC.IntersectWith(lineC, (Intersect)ResourceConstants.ReadInt32(143572), p3s, IntPtr.Zero, IntPtr.Zero);

                                if (p3s.Count > ResourceConstants.ReadInt32(143576))
                                {
                                    Line lnd = new Line(ms, p3s[ResourceConstants.ReadInt32(143580)]);
                                    lnd.Layer = settings.VerticalGridLayer;
                                    block.AppendEntity(lnd);
                                    tr.AddNewlyCreatedDBObject(lnd, ResourceConstants.ReadInt32(143584) != 0);
                                }
                            }
                            finally
                            {
                                // The test line is never appended to the block or the transaction,
                                // so it has to be disposed here on every pass.
                                if (lineC != null) lineC.Dispose();
                            }
                            // Vertical lines here step by OffsetGridInterval, like the branch
                            // above.
                            wleft += settings.OffsetGridInterval;
                        }
                        while (wleft < width);

                        // After the loop, one more trimmed line is drawn at the last ground
                        // point's offset, so the grid also ends at the ground line's final vertex
                        // when that vertex falls between steps. Last() needs a non-empty list,
                        // which the Min calls at the top already require.
                        offElv st = xSection.OffsetElevations.Last();
                        // This X subtracts StartOffset from st.Offset, like the ground-line
                        // vertices.
                        ms = Point3d.Origin + new Vector3d((leftExtension + -xSection.StartOffset + st.Offset) * hFactor, ResourceConstants.ReadDouble(143588), ResourceConstants.ReadDouble(143596));
                        me = Point3d.Origin + new Vector3d((leftExtension + -xSection.StartOffset + st.Offset) * hFactor, frameHeight, ResourceConstants.ReadDouble(143604));
                        Line lastLine = new Line(ms, me);

                        try
                        {
                            Point3dCollection p3s = new Point3dCollection();
                            plC.IntersectWith(lastLine, (Intersect)ResourceConstants.ReadInt32(143612), p3s, IntPtr.Zero, IntPtr.Zero);

                            if (p3s.Count > ResourceConstants.ReadInt32(143616))
                            {
                                Line lineC1 = new Line(ms, p3s[ResourceConstants.ReadInt32(143620)]);
                                lineC1.Layer = settings.VerticalGridLayer;
                                block.AppendEntity(lineC1);
                                tr.AddNewlyCreatedDBObject(lineC1, ResourceConstants.ReadInt32(143624) != 0);
                            }
                        }
                        finally
                        {
                            // Like the test lines in the loop, lastLine is only used for
                            // intersection and is disposed rather than added to the drawing.
                            if (lastLine != null) lastLine.Dispose();
                        }
                    }
                }

                // Elevation labels start at baseElevation and step by ElevationLabelInterval while
                // below maxElevation. Each step draws a tick ending at X = -ElevationLabelOffset,
                // with the value text anchored at that end.
                if (settings.ShowElevationLabels)
                {
                    double labelHeight = settings.ElevationLabelHeight;
                    int decimals = settings.ElevationDecimals;
                    // The numeric format joins an interned prefix with the ElevationDecimals
                    // count.
                    string format = string.Concat(StringTable.ReadInternedString(130339), decimals.ToString());
                    // -ElevationLabelOffset is recorded in headerXs so the table's left edge can
                    // later be placed beyond these labels.
                    headerXs.Add(-settings.ElevationLabelOffset);
                    wleft = baseElevation;
                    do
                    {
                        ms = Point3d.Origin + new Vector3d(ResourceConstants.ReadDouble(143628), (wleft - baseElevation) * vFactor, ResourceConstants.ReadDouble(143636));
                        me = Point3d.Origin + new Vector3d(-settings.ElevationLabelOffset, (wleft - baseElevation) * vFactor, ResourceConstants.ReadDouble(143644));
                        Line lineC = new Line(ms, me);
                        lineC.Layer = settings.VerticalGridLayer;
                        block.AppendEntity(lineC);
                        tr.AddNewlyCreatedDBObject(lineC, ResourceConstants.ReadInt32(143652) != 0);

                        DBText text = new DBText();
                        // The first label, at baseElevation itself, takes a different
                        // justification from the rest. The exact equality matches on the first
                        // pass, where wleft was just set to baseElevation.
                        text.Justify = (AttachmentPoint)(wleft == baseElevation ? ResourceConstants.ReadInt32(143660) : ResourceConstants.ReadInt32(143656));
                        text.Position = me;
                        text.AlignmentPoint = me;
                        text.Height = labelHeight;
                        text.TextString = wleft.ToString(format);
                        text.Layer = settings.ElevationLabelLayer;
                        text.TextStyleId = TextStyleIds.Profile_TS_VLABEL_id;
                        block.AppendEntity(text);
                        tr.AddNewlyCreatedDBObject(text, ResourceConstants.ReadInt32(143664) != 0);
                        text.AdjustAlignment(db);

                        wleft += settings.ElevationLabelInterval;
                    }
                    while (wleft < maxElevation);
                }

                // The header is rotated text whose X is pushed left past the elevation labels by
                // an estimate of their width. Its Y is (maxElevation - baseElevation) divided by a
                // stored value, then scaled by vFactor.
                if (settings.ShowElevationHeader)
                {
                    int digits;
                    double headerHeight = settings.ElevationHeaderHeight;
                    double labelHeight = settings.ElevationLabelHeight;
                    if (settings.ShowElevationLabels)
                    {
                        // The digit estimate counts the characters of the ceiling of
                        // HighestElevation, plus ElevationDecimals, plus a stored count. For
                        // example, 108.2 becomes "109", 3 characters, plus 2 decimals; this total
                        // is scaled by labelHeight and a stored factor.
                        number = Convert.ToInt32(Math.Ceiling(xSection.HighestElevation));
                        digits = number.ToString().Length + settings.ElevationDecimals + ResourceConstants.ReadInt32(143672);
                        me = Point3d.Origin + new Vector3d(-(settings.ElevationLabelOffset + digits * labelHeight * ResourceConstants.ReadDouble(143676)), (maxElevation - baseElevation) / ResourceConstants.ReadDouble(143684) * vFactor, ResourceConstants.ReadDouble(143692));
                    }
                    else
                    {
                        // Without elevation labels, a stored digit count and the header's own
                        // height set the offset instead.
                        digits = ResourceConstants.ReadInt32(143700);
                        me = Point3d.Origin + new Vector3d(-(digits * headerHeight * ResourceConstants.ReadDouble(143704)), (maxElevation - baseElevation) / ResourceConstants.ReadDouble(143712) * vFactor, ResourceConstants.ReadDouble(143720));
                    }
                    DBText text = new DBText();
                    // The header's X is recorded so the table's left edge also allows for the
                    // header.
                    headerXs.Add(me.X);
                    text.Justify = (AttachmentPoint)ResourceConstants.ReadInt32(143728);
                    text.Position = me;
                    text.AlignmentPoint = me;
                    text.Rotation = ResourceConstants.ReadDouble(143732);
                    text.Height = headerHeight;
                    text.TextString = settings.ElevationHeaderText;
                    text.Layer = settings.ElevationLabelLayer;
                    text.TextStyleId = TextStyleIds.Profile_TS_HEADER_id;
                    block.AppendEntity(text);
                    tr.AddNewlyCreatedDBObject(text, ResourceConstants.ReadInt32(143740) != 0);
                    text.AdjustAlignment(db);
                }

                // In this branch a station tick and label are drawn below the frame from
                // Math.Floor(StartOffset) every StationInterval. The other branch builds rows from
                // the section's LabelPairs instead.
                if ((settings.ShowLabelTable ? 1 : 0) == ResourceConstants.ReadInt32(143752))
                {
                    double stationHeight = settings.LabelHeight;
                    number = settings.StationDecimals;
                    string format = string.Concat(StringTable.ReadInternedString(130339), number.ToString());
                    // Example: StartOffset -12.4 gives txPos -13, which with leftExtension 5 has X
                    // = (-13 + 5 + 12.4) * hFactor = 4.4 * hFactor. The loop runs while txPos is
                    // below width + StartOffset, here 38 - 12.4 = 25.6, and the do-while draws at
                    // least one tick.
                    double txPos = Math.Floor(xSection.StartOffset);
                    do
                    {
                        ms = Point3d.Origin + new Vector3d((txPos + leftExtension + -xSection.StartOffset) * hFactor, ResourceConstants.ReadDouble(143756), ResourceConstants.ReadDouble(143764));
                        me = Point3d.Origin + new Vector3d((txPos + leftExtension + -xSection.StartOffset) * hFactor, -labelGap, ResourceConstants.ReadDouble(143772));
                        Line lineC = new Line(ms, me);
                        lineC.Layer = settings.HorizontalGridLayer;
                        block.AppendEntity(lineC);
                        tr.AddNewlyCreatedDBObject(lineC, ResourceConstants.ReadInt32(143780) != 0);

                        DBText text = new DBText();
                        // The label is moved down from the tick's end by a stored multiple of
                        // labelGap and printed with the StationDecimals format.
                        me = me + new Vector3d(ResourceConstants.ReadDouble(143784), -labelGap * ResourceConstants.ReadDouble(143792), ResourceConstants.ReadDouble(143800));
                        text.Justify = (AttachmentPoint)ResourceConstants.ReadInt32(143808);
                        text.Position = me;
                        text.AlignmentPoint = me;
                        text.Height = stationHeight;
                        text.TextString = txPos.ToString(format);
                        text.Layer = settings.StationLabelLayer;
                        text.TextStyleId = TextStyleIds.Profile_TS_HLABEL_id;
                        block.AppendEntity(text);
                        tr.AddNewlyCreatedDBObject(text, ResourceConstants.ReadInt32(143812) != 0);
                        text.AdjustAlignment(db);

                        txPos += settings.StationInterval;
                    }
                    while (txPos < width + xSection.StartOffset);
                }
                else
                {
                    // This branch draws up to two rows of ticks and values at each LabelPair's
                    // offset. The distance row is skipped entirely when LabelPairs is null.
                    double rowHeight = settings.RowHeight;
                    List<LabelPair> pairs = xSection.LabelPairs;
                    number = settings.StationDecimals;
                    string format = string.Concat(StringTable.ReadInternedString(130339), number.ToString());
                    if (pairs != null)
                    {
                        if (settings.ShowDistanceRow)
                        {
                            int row = settings.DistanceRowIndex + ResourceConstants.ReadInt32(143816);
                            // rowTop grows linearly with the row number. Each row adds rowHeight
                            // plus a labelGap, and the third term adds another labelGap for each
                            // row past a stored base, so later rows stack below earlier ones.
                            // Ticks run from -rowTop down to -(labelGap + rowTop).
                            double rowTop = row * rowHeight + row * labelGap + (row - ResourceConstants.ReadInt32(143820)) * labelGap;
                            foreach (LabelPair pair in pairs)
                            {
                                ms = Point3d.Origin + new Vector3d((pair.Offset + -xSection.StartOffset + leftExtension) * hFactor, -rowTop, ResourceConstants.ReadDouble(143824));
                                me = Point3d.Origin + new Vector3d((pair.Offset + -xSection.StartOffset + leftExtension) * hFactor, -(labelGap + rowTop), ResourceConstants.ReadDouble(143832));
                                Line lineC = new Line(ms, me);
                                lineC.Layer = settings.HorizontalGridLayer;
                                block.AppendEntity(lineC);
                                tr.AddNewlyCreatedDBObject(lineC, ResourceConstants.ReadInt32(143840) != 0);

                                DBText text = new DBText();
                                text.Justify = (AttachmentPoint)ResourceConstants.ReadInt32(143844);
                                text.Position = ms;
                                text.AlignmentPoint = ms;
                                text.Height = settings.LabelHeight;
                                text.Rotation = ResourceConstants.ReadDouble(143848);
                                // Offsets are printed through RdChainageStringFormatter with
                                // OffsetFormat. The elevation row instead uses the numeric
                                // decimals format.
                                text.TextString = RdChainageStringFormatter.FormatOffset(pair.Offset, settings.OffsetFormat);
                                text.Layer = settings.DistanceLabelLayer;
                                text.TextStyleId = TextStyleIds.Profile_TS_HLABEL_id;
                                block.AppendEntity(text);
                                tr.AddNewlyCreatedDBObject(text, ResourceConstants.ReadInt32(143856) != 0);
                                text.AdjustAlignment(db);
                            }

                            // A frame-layer line closes the bottom of the row's tick band across
                            // the whole frame.
                            ms = Point3d.Origin + new Vector3d(ResourceConstants.ReadDouble(143860), -(labelGap + rowTop), ResourceConstants.ReadDouble(143868));
                            // frameWidth has already been scaled by hFactor, so it is used as is
                            // and this row line matches the frame width.
                            me = Point3d.Origin + new Vector3d(frameWidth, -(labelGap + rowTop), ResourceConstants.ReadDouble(143876));
                            Line rowLine = new Line(ms, me);
                            rowLine.Layer = settings.FrameLayer;
                            block.AppendEntity(rowLine);
                            tr.AddNewlyCreatedDBObject(rowLine, ResourceConstants.ReadInt32(143884) != 0);

                            if (settings.ShowRowHeaders)
                            {
                                // The row header's Y comes from the row number, rowHeight,
                                // labelGap and stored factors. Its X is -ElevationLabelOffset, the
                                // same as the elevation labels' ends.
                                ms = Point3d.Origin + new Vector3d(-settings.ElevationLabelOffset, -((row - ResourceConstants.ReadInt32(143888)) * (rowHeight + labelGap * ResourceConstants.ReadDouble(143892)) + rowHeight / ResourceConstants.ReadDouble(143900) + labelGap), ResourceConstants.ReadDouble(143908));
                                DBText text = new DBText();
                                text.Justify = (AttachmentPoint)ResourceConstants.ReadInt32(143916);
                                text.Position = ms;
                                text.AlignmentPoint = ms;
                                text.Height = settings.HeaderHeight;
                                text.Rotation = ResourceConstants.ReadDouble(143920);
                                text.TextString = settings.DistanceRowTitle;
                                text.Layer = settings.DistanceLabelLayer;
                                text.TextStyleId = TextStyleIds.Profile_TS_HEADER_id;
                                block.AppendEntity(text);
                                tr.AddNewlyCreatedDBObject(text, ResourceConstants.ReadInt32(143928) != 0);
                                text.AdjustAlignment(db);
                                // The extents are read after AdjustAlignment so they reflect the
                                // aligned text. The text's left X is recorded for the table's left
                                // edge.
                                headerXs.Add(text.GeometricExtents.MinPoint.X);
                            }
                        }
                    }
                    // The elevation row's frame line and header are drawn even when LabelPairs is
                    // null; only the per-pair ticks and values need the list. rowTop uses the same
                    // formula as the distance row, with ElevationRowIndex.
                    if (settings.ShowElevationRow)
                    {
                        int row = settings.ElevationRowIndex + ResourceConstants.ReadInt32(143932);
                        double rowTop = row * rowHeight + row * labelGap + (row - ResourceConstants.ReadInt32(143936)) * labelGap;
                        if (pairs != null)
                        {
                            foreach (LabelPair pair in pairs)
                            {
                                ms = Point3d.Origin + new Vector3d((pair.Offset + -xSection.StartOffset + leftExtension) * hFactor, -rowTop, ResourceConstants.ReadDouble(143940));
                                me = Point3d.Origin + new Vector3d((pair.Offset + -xSection.StartOffset + leftExtension) * hFactor, -(labelGap + rowTop), ResourceConstants.ReadDouble(143948));
                                Line lineC = new Line(ms, me);
                                lineC.Layer = settings.HorizontalGridLayer;
                                block.AppendEntity(lineC);
                                tr.AddNewlyCreatedDBObject(lineC, ResourceConstants.ReadInt32(143956) != 0);

                                DBText text = new DBText();
                                text.Justify = (AttachmentPoint)ResourceConstants.ReadInt32(143960);
                                text.Position = ms;
                                text.AlignmentPoint = ms;
                                text.Height = settings.LabelHeight;
                                text.Rotation = ResourceConstants.ReadDouble(143964);
                                // Elevation values use the StationDecimals format built above, not
                                // ElevationDecimals.
                                double elevation = pair.Elevation;
                                text.TextString = elevation.ToString(format);
                                text.Layer = settings.ElevationRowLayer;
                                text.TextStyleId = TextStyleIds.Profile_TS_HLABEL_id;
                                block.AppendEntity(text);
                                tr.AddNewlyCreatedDBObject(text, ResourceConstants.ReadInt32(143972) != 0);
                                text.AdjustAlignment(db);
                            }
                        }
                        ms = Point3d.Origin + new Vector3d(ResourceConstants.ReadDouble(143976), -(labelGap + rowTop), ResourceConstants.ReadDouble(143984));
                        me = Point3d.Origin + new Vector3d(frameWidth, -(labelGap + rowTop), ResourceConstants.ReadDouble(143992));
                        Line rowLine = new Line(ms, me);
                        rowLine.Layer = settings.FrameLayer;
                        block.AppendEntity(rowLine);
                        tr.AddNewlyCreatedDBObject(rowLine, ResourceConstants.ReadInt32(144000) != 0);
                        if (settings.ShowRowHeaders)
                        {
                            ms = Point3d.Origin + new Vector3d(-settings.ElevationLabelOffset, -((row - ResourceConstants.ReadInt32(144004)) * (rowHeight + labelGap * ResourceConstants.ReadDouble(144008)) + rowHeight / ResourceConstants.ReadDouble(144016) + labelGap), ResourceConstants.ReadDouble(144024));
                            DBText text = new DBText();
                            text.Justify = (AttachmentPoint)ResourceConstants.ReadInt32(144032);
                            text.Position = ms;
                            text.AlignmentPoint = ms;
                            text.Height = settings.HeaderHeight;
                            text.Rotation = ResourceConstants.ReadDouble(144036);
                            text.TextString = settings.ElevationRowTitle;
                            text.Layer = settings.DistanceLabelLayer;
                            text.TextStyleId = TextStyleIds.Profile_TS_HEADER_id;
                            block.AppendEntity(text);
                            tr.AddNewlyCreatedDBObject(text, ResourceConstants.ReadInt32(144044) != 0);
                            text.AdjustAlignment(db);
                            headerXs.Add(text.GeometricExtents.MinPoint.X);
                        }
                    }
                }

                double tableDepth = ResourceConstants.ReadDouble(144048);
                if (settings.ShowLabelTable)
                {
                    // The table's left edge sits one header height beyond the leftmost recorded
                    // label or header X. With nothing recorded, the frame's left edge is used.
                    double tableLeft = headerXs.DefaultIfEmpty(0d).Min() - settings.HeaderHeight;
                    // The depth starts from stored multiples of RowHeight and LabelGap. It adds
                    // one RowHeight each for the third and fourth rows when they are shown.
                    tableDepth = settings.RowHeight * ResourceConstants.ReadDouble(144056) + settings.LabelGap * ResourceConstants.ReadDouble(144064);
                    if (settings.ShowFourthRow)
                    {
                        tableDepth += settings.RowHeight;
                    }
                    if (settings.ShowThirdRow)
                    {
                        tableDepth += settings.RowHeight;
                    }
                    // The outline consists of verticals at a stored X, at frameWidth and at
                    // tableLeft, all reaching down to -tableDepth. Horizontals run from tableLeft
                    // along frameHeight, along a stored Y, along -tableDepth, and along
                    // -tableDepth divided by a stored value.
                    ms = Point3d.Origin + new Vector3d(ResourceConstants.ReadDouble(144072), ResourceConstants.ReadDouble(144080), ResourceConstants.ReadDouble(144088));
                    me = Point3d.Origin + new Vector3d(ResourceConstants.ReadDouble(144096), -tableDepth, ResourceConstants.ReadDouble(144104));
                    Line line = new Line(ms, me);
                    line.Layer = settings.FrameLayer;
                    block.AppendEntity(line);
                    tr.AddNewlyCreatedDBObject(line, ResourceConstants.ReadInt32(144112) != 0);

                    ms = Point3d.Origin + new Vector3d(frameWidth, ResourceConstants.ReadDouble(144116), ResourceConstants.ReadDouble(144124));
                    me = Point3d.Origin + new Vector3d(frameWidth, -tableDepth, ResourceConstants.ReadDouble(144132));
                    line = new Line(ms, me);
                    line.Layer = settings.FrameLayer;
                    block.AppendEntity(line);
                    tr.AddNewlyCreatedDBObject(line, ResourceConstants.ReadInt32(144140) != 0);

                    ms = Point3d.Origin + new Vector3d(tableLeft, frameHeight, ResourceConstants.ReadDouble(144144));
                    me = Point3d.Origin + new Vector3d(tableLeft, -tableDepth, ResourceConstants.ReadDouble(144152));
                    line = new Line(ms, me);
                    line.Layer = settings.FrameLayer;
                    block.AppendEntity(line);
                    tr.AddNewlyCreatedDBObject(line, ResourceConstants.ReadInt32(144160) != 0);

                    ms = Point3d.Origin + new Vector3d(tableLeft, frameHeight, ResourceConstants.ReadDouble(144164));
                    me = Point3d.Origin + new Vector3d(ResourceConstants.ReadDouble(144172), frameHeight, ResourceConstants.ReadDouble(144180));
                    line = new Line(ms, me);
                    line.Layer = settings.FrameLayer;
                    block.AppendEntity(line);
                    tr.AddNewlyCreatedDBObject(line, ResourceConstants.ReadInt32(144188) != 0);

                    ms = Point3d.Origin + new Vector3d(tableLeft, ResourceConstants.ReadDouble(144192), ResourceConstants.ReadDouble(144200));
                    me = Point3d.Origin + new Vector3d(ResourceConstants.ReadDouble(144208), ResourceConstants.ReadDouble(144216), ResourceConstants.ReadDouble(144224));
                    line = new Line(ms, me);
                    line.Layer = settings.FrameLayer;
                    block.AppendEntity(line);
                    tr.AddNewlyCreatedDBObject(line, ResourceConstants.ReadInt32(144232) != 0);

                    ms = Point3d.Origin + new Vector3d(tableLeft, -tableDepth, ResourceConstants.ReadDouble(144236));
                    me = Point3d.Origin + new Vector3d(ResourceConstants.ReadDouble(144244), -tableDepth, ResourceConstants.ReadDouble(144252));
                    line = new Line(ms, me);
                    line.Layer = settings.FrameLayer;
                    block.AppendEntity(line);
                    tr.AddNewlyCreatedDBObject(line, ResourceConstants.ReadInt32(144260) != 0);

                    ms = Point3d.Origin + new Vector3d(ResourceConstants.ReadDouble(144264), -tableDepth / ResourceConstants.ReadDouble(144272), ResourceConstants.ReadDouble(144280));
                    me = Point3d.Origin + new Vector3d(tableLeft, -tableDepth / ResourceConstants.ReadDouble(144288), ResourceConstants.ReadDouble(144296));
                    line = new Line(ms, me);
                    line.Layer = settings.FrameLayer;
                    block.AppendEntity(line);
                    tr.AddNewlyCreatedDBObject(line, ResourceConstants.ReadInt32(144304) != 0);
                }

                // The reference is created at the origin and then moved by insertPoint's vector
                // from the origin. The block's local origin, where baseElevation is Y 0, therefore
                // ends up at insertPoint.
                BlockReference cblock = new BlockReference(Point3d.Origin, blockId);
                cblock.TransformBy(Matrix3d.Displacement(insertPoint - Point3d.Origin));
                cs.AppendEntity(cblock);
                tr.AddNewlyCreatedDBObject(cblock, ResourceConstants.ReadInt32(144308) != 0);
                id = cblock.ObjectId;
                // This runs after the reference has been appended to model space and registered,
                // so cblock.ObjectId already identifies a database object.
                ProfileStyleExtensionWriter.StoreSettings(cblock.ObjectId, settings);

                // Make it easy to find profiles and crosssections
                ResultBuffer cres = new ResultBuffer();
                // The XData begins with the application name entry, and the values after it belong
                // to that application. Numbers are written with double.ToString under the current
                // culture, so anything parsing them back has to use the same culture.
                cres.Add(new TypedValue(ResourceConstants.ReadInt32(144312), XdataApps.xdataXLSECapp));
                cres.Add(new TypedValue(ResourceConstants.ReadInt32(144316), xSection.Name));
                double value = xSection.Station;
                cres.Add(new TypedValue(ResourceConstants.ReadInt32(144320), value.ToString()));
                cres.Add(new TypedValue(ResourceConstants.ReadInt32(144324), baseElevation.ToString()));
                cres.Add(new TypedValue(ResourceConstants.ReadInt32(144328), SingletonHolder06815.FormatMessage(StringTable.ReadInternedString(24620))));
                cres.Add(new TypedValue(ResourceConstants.ReadInt32(144332), StringTable.ReadInternedString(24620)));
                cres.Add(new TypedValue(ResourceConstants.ReadInt32(144336), StringTable.ReadInternedString(24620)));
                value = xSection.StartOffset;
                cres.Add(new TypedValue(ResourceConstants.ReadInt32(144340), value.ToString()));
                cres.Add(new TypedValue(ResourceConstants.ReadInt32(144344), description));
                value = xSection.EndOffset;
                cres.Add(new TypedValue(ResourceConstants.ReadInt32(144348), value.ToString()));
                // The entries stay in the order they were added, so code reading this XData back
                // can rely on their positions after the application name.
                cblock.XData = cres;
                tr.Commit();
            }
            // On a normal return this is the new block reference's id. Failures inside the
            // transaction surface as exceptions rather than as a null id.
            return id;
        }
    }
}
