/*
 * Builds the in-memory drawing entities for one cross-section sheet and returns them as a list.
 * Nothing here adds them to a drawing database; that is left to the caller. Every entity is first
 * laid out in local coordinates, where x is a section offset minus the section base and y is a
 * height above the datum times verticalScale. Each entity is then moved by one shared displacement
 * from the world origin to basePoint. The sheet is made up of a frame, the ground profile,
 * optional grid lines, a level scale, a border, either a table or offset labels, titles and
 * per-pair table labels.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal partial class CrossSectionBuilder
    {
                // *******************************************************************
        //  
        //  Service routines
        //
        // ********************************************************************
        public static List<Entity> BuildCrossSection(XSection xSection, double height, double width, Point3d basePoint, double datum, bool drawGrid, int gridInterval, bool drawTable = true, double verticalScale = 1.0)
        {
            // Text styles are applied before the title and grid style ids are read from settings
            // further down.
            CrossSectionBuilder2.ApplyTextStyles();
            // Layer names and style ids are read once into locals and reused for every entity, so
            // each kind of entity lands on its own settings layer.
            var table = CYLAVIO.Settings.Layers.xSec_Table_Layer;
            var profile = CYLAVIO.Settings.Layers.xSec_Profile_Layer;
            var gridlines = CYLAVIO.Settings.Layers.xSec_GridLines_Layer;
            var border = CYLAVIO.Settings.Layers.xSec_Border_Layer;
            var nsl = CYLAVIO.Settings.Layers.xSec_NSL_Layer;
            var gridtext = CYLAVIO.Settings.Layers.xSec_GridText_Layer;
            var title = CYLAVIO.Settings.Layers.xSec_Title_Layer;
            var titleTextStyleId = CYLAVIO.Settings.TextStyleIds.XSEC_TS_TITLE_id;
            var gridTextStyleId = CYLAVIO.Settings.TextStyleIds.XSEC_TS_GRID_id;
            // minOffset and maxOffset are the minimum and maximum of two selector results over the
            // section's points. If the section has no points, Enumerable.Min throws
            // InvalidOperationException before anything is drawn.
            List<offElv> sectionPoints = SectionOffsetElevationReader.GetPoints(xSection);
            var minOffset = sectionPoints.Min(new Func<offElv, double>(ElevationSelectors.Instance.GetOffElvElevationA));
            var maxOffset = SectionOffsetElevationReader.GetPoints(xSection).Max(new Func<offElv, double>(ElevationSelectors.Instance.GetOffElvElevationB));
            // The cast truncates toward zero. For example, gridInterval 5 with verticalScale 1.5
            // gives 7.5, which becomes 7.
            var verticalStep = (int)(gridInterval * verticalScale);
            var leftOffset = SectionBaseReader.Read(xSection);
            // rightLimit rounds maxOffset up and adds a fixed margin. sectionWidth is the absolute
            // distance from leftOffset to that limit, so the result does not depend on which value
            // is larger. For example, leftOffset -12, maxOffset 17.2 and a margin m give a width
            // of 30 + m.
            var rightLimit = Math.Ceiling(maxOffset) + ResourceConstants.ReadDouble(138576);
            var sectionWidth = AbsoluteValueCalculator.Apply(leftOffset - rightLimit);
            // graphTop adds one vertical step above the rounded-up height. For example, height
            // 12.3 with a step of 7 gives 13 + 7 = 20. The frame, grid columns, border and titles
            // are all sized from this value.
            var graphTop = Math.Ceiling(height) + verticalStep;
            var list = new List<Entity>();

            // The frame is built by walking from a start vertex in steps of sectionWidth, graphTop
            // and -sectionWidth, so its size follows the section. Whether it is closed comes from
            // a stored flag.
            var polyline = new Polyline();
            var v = new Point2d(ResourceConstants.ReadDouble(138584), ResourceConstants.ReadDouble(138592));
            polyline.AddVertexAt(ResourceConstants.ReadInt32(138600), new Point2d(ResourceConstants.ReadDouble(138604), ResourceConstants.ReadDouble(138612)), ResourceConstants.ReadDouble(138620), ResourceConstants.ReadDouble(138628), ResourceConstants.ReadDouble(138636));
            v = v + new Vector2d(sectionWidth, ResourceConstants.ReadDouble(138644));
            polyline.AddVertexAt(ResourceConstants.ReadInt32(138652), v, ResourceConstants.ReadDouble(138656), ResourceConstants.ReadDouble(138664), ResourceConstants.ReadDouble(138672));
            v = v + new Vector2d(ResourceConstants.ReadDouble(138680), graphTop);
            polyline.AddVertexAt(ResourceConstants.ReadInt32(138688), v, ResourceConstants.ReadDouble(138692), ResourceConstants.ReadDouble(138700), ResourceConstants.ReadDouble(138708));
            v = v + new Vector2d(-sectionWidth, ResourceConstants.ReadDouble(138716));
            polyline.AddVertexAt(ResourceConstants.ReadInt32(138724), v, ResourceConstants.ReadDouble(138728), ResourceConstants.ReadDouble(138736), ResourceConstants.ReadDouble(138744));
            polyline.Closed = ResourceConstants.ReadInt32(138752) != 0;
            polyline.Layer = table;
            polyline.ColorIndex = ResourceConstants.ReadInt32(138756);
            // origin keeps only the X and Y of basePoint. toBase, the vector from the world origin
            // to origin, is the displacement applied to every entity, so moving basePoint moves
            // the whole sheet as one.
            var origin = new Point3d(basePoint.X, basePoint.Y, ResourceConstants.ReadDouble(138760));
            var toBase = origin - Point3d.Origin;
            polyline.TransformBy(Matrix3d.Displacement(toBase));
            list.Add(polyline);

            // These vertices are read after the frame has been displaced, so center is in drawing
            // coordinates. Each component is the sum of two vertex coordinates divided by a stored
            // divisor.
            var midX = (polyline.GetPoint2dAt(ResourceConstants.ReadInt32(138784)).X + polyline.GetPoint2dAt(ResourceConstants.ReadInt32(138788)).X) / ResourceConstants.ReadDouble(138792);
            var midY = (polyline.GetPoint2dAt(ResourceConstants.ReadInt32(138800)).Y + polyline.GetPoint2dAt(ResourceConstants.ReadInt32(138804)).Y) / ResourceConstants.ReadDouble(138808);
            var center = new Point2d(midX, midY);

            // Profile vertices are appended in the order that GetPoints returns them. Their
            // positions are section-local, with x as offset minus base and y as the scaled rise
            // above the datum.
            var profileLine = new Polyline();
            var vertexIndex = ResourceConstants.ReadInt32(138816);
            foreach (offElv point in SectionOffsetElevationReader.GetPoints(xSection))
            {
                // For example, offset 15, base 10, elevation 103, datum 100 and scale 2 give the
                // local vertex (5, 6), which toBase then moves.
                profileLine.AddVertexAt(vertexIndex, new Point2d(OffElvOffsetReader.GetOffset(point) - SectionBaseReader.Read(xSection), (OffElvElevationReader.GetElevation(point) - datum) * verticalScale), ResourceConstants.ReadDouble(138828), ResourceConstants.ReadDouble(138836), ResourceConstants.ReadDouble(138844));
                // The insertion index advances by a stored step for each point, so each new vertex
                // goes in at the next position.
                vertexIndex += ResourceConstants.ReadInt32(138852);
            }
            profileLine.Layer = profile;
            profileLine.ColorIndex = ResourceConstants.ReadInt32(138856);
            profileLine.TransformBy(Matrix3d.Displacement(toBase));
            // The profile's XData carries the application name, the datum and the center. The
            // center is written as X, a separator string and Y, each formatted with the default
            // double.ToString, which uses the current culture.
            var xdata = new ResultBuffer();
            xdata.Add(new TypedValue(ResourceConstants.ReadInt32(138860), CYLAVIO.Settings.XdataApps.xdataXLSECapp));
            xdata.Add(new TypedValue(ResourceConstants.ReadInt32(138864), datum));
            xdata.Add(new TypedValue(ResourceConstants.ReadInt32(138868), center.X.ToString() + StringTable.ReadInternedString(29358) + center.Y.ToString()));
            profileLine.XData = xdata;

            // The centre line sits at x = -base, which is where offset zero falls, because every x
            // is offset minus base. For example, base -20 puts it at x = 20. The line rises from
            // the bottom to graphTop.
            var zero = new Point2d(-SectionBaseReader.Read(xSection), ResourceConstants.ReadDouble(138872));
            var top = new Point2d(-SectionBaseReader.Read(xSection), graphTop);
            var centreLine = new Polyline();
            centreLine.AddVertexAt(ResourceConstants.ReadInt32(138880), zero, ResourceConstants.ReadDouble(138884), ResourceConstants.ReadDouble(138892), ResourceConstants.ReadDouble(138900));
            centreLine.AddVertexAt(ResourceConstants.ReadInt32(138908), top, ResourceConstants.ReadDouble(138912), ResourceConstants.ReadDouble(138920), ResourceConstants.ReadDouble(138928));
            centreLine.ColorIndex = ResourceConstants.ReadInt32(138936);
            centreLine.TransformBy(Matrix3d.Displacement(toBase));
            centreLine.Layer = gridlines;
            // When minOffset is above the first threshold, the result is a fixed stored flag.
            // Otherwise it depends only on whether maxOffset reaches the second threshold. The
            // line is built either way, but it is only added when this test passes.
            var crossesCentreLine = !(minOffset <= ResourceConstants.ReadDouble(138940)) ? (byte)ResourceConstants.ReadInt32(138960) != 0 : (!(maxOffset >= ResourceConstants.ReadDouble(138948)) ? 1 : 0) == ResourceConstants.ReadInt32(138956);
            if (crossesCentreLine)
            {
                list.Add(centreLine);
            }

            if (drawGrid)
            {
                // Columns begin at a fixed stored value when leftOffset is below a threshold.
                // Otherwise they begin at leftOffset truncated to an int, for example 12.8 gives
                // 12.
                var start = leftOffset < ResourceConstants.ReadDouble(138964) ? ResourceConstants.ReadInt32(138972) : (int)leftOffset;
                // gridX is an absolute offset, and its line is drawn at gridX - leftOffset. gridX
                // changes only by gridInterval, so the loop relies on that step to move it past
                // the rounded-up rightLimit.
                for (var gridX = start; (gridX > (int)Math.Ceiling(rightLimit) ? 1 : 0) == ResourceConstants.ReadInt32(139044); gridX += gridInterval)
                {
                    zero = new Point2d(gridX - leftOffset, ResourceConstants.ReadDouble(138976));
                    top = new Point2d(gridX - leftOffset, graphTop);
                    var polyline3 = new Polyline();
                    polyline3.AddVertexAt(ResourceConstants.ReadInt32(138984), zero, ResourceConstants.ReadDouble(138988), ResourceConstants.ReadDouble(138996), ResourceConstants.ReadDouble(139004));
                    polyline3.AddVertexAt(ResourceConstants.ReadInt32(139012), top, ResourceConstants.ReadDouble(139016), ResourceConstants.ReadDouble(139024), ResourceConstants.ReadDouble(139032));
                    polyline3.TransformBy(Matrix3d.Displacement(toBase));
                    polyline3.Layer = gridlines;
                    polyline3.ColorIndex = ResourceConstants.ReadInt32(139040);
                    list.Add(polyline3);
                }
                if (leftOffset < ResourceConstants.ReadDouble(139048))
                {
                    // When leftOffset is below the threshold, a second pass walks down from one
                    // interval below start, so lines are also drawn on the side the first loop
                    // skipped.
                    for (var gridX = start - gridInterval; (!(gridX >= leftOffset) ? 1 : 0) == ResourceConstants.ReadInt32(139124); gridX -= gridInterval)
                    {
                        zero = new Point2d(gridX - leftOffset, ResourceConstants.ReadDouble(139056));
                        top = new Point2d(gridX - leftOffset, graphTop);
                        var polyline4 = new Polyline();
                        polyline4.AddVertexAt(ResourceConstants.ReadInt32(139064), zero, ResourceConstants.ReadDouble(139068), ResourceConstants.ReadDouble(139076), ResourceConstants.ReadDouble(139084));
                        polyline4.AddVertexAt(ResourceConstants.ReadInt32(139092), top, ResourceConstants.ReadDouble(139096), ResourceConstants.ReadDouble(139104), ResourceConstants.ReadDouble(139112));
                        polyline4.TransformBy(Matrix3d.Displacement(toBase));
                        polyline4.Layer = gridlines;
                        polyline4.ColorIndex = ResourceConstants.ReadInt32(139120);
                        list.Add(polyline4);
                    }
                }
                // The row step is gridInterval * verticalScale truncated to int, held at no less
                // than 1 so gridY always advances.
                for (var gridY = ResourceConstants.ReadInt32(139128); (gridY > (int)graphTop ? 1 : 0) == ResourceConstants.ReadInt32(139200); gridY += Math.Max(1, (int)(gridInterval * verticalScale)))
                {
                    // Each horizontal grid row runs from a stored start x to sectionWidth at
                    // height gridY. It uses the same displacement, layer and colour scheme as the
                    // column lines.
                    zero = new Point2d(ResourceConstants.ReadDouble(139132), gridY);
                    top = new Point2d(sectionWidth, gridY);
                    var polyline5 = new Polyline();
                    polyline5.AddVertexAt(ResourceConstants.ReadInt32(139140), zero, ResourceConstants.ReadDouble(139144), ResourceConstants.ReadDouble(139152), ResourceConstants.ReadDouble(139160));
                    polyline5.AddVertexAt(ResourceConstants.ReadInt32(139168), top, ResourceConstants.ReadDouble(139172), ResourceConstants.ReadDouble(139180), ResourceConstants.ReadDouble(139188));
                    polyline5.TransformBy(Matrix3d.Displacement(toBase));
                    polyline5.Layer = gridlines;
                    polyline5.ColorIndex = ResourceConstants.ReadInt32(139196);
                    list.Add(polyline5);
                }
            }

            // The level scale is bounded by (int)height plus a stored amount, not by graphTop. It
            // steps by the same clamped row spacing as the horizontal grid rows, and each row
            // produces one level label and two tick lines.
            for (var rowY = ResourceConstants.ReadInt32(139204); rowY < (int)height + ResourceConstants.ReadInt32(139384); rowY += Math.Max(1, (int)(gridInterval * verticalScale)))
            {
                zero = new Point2d(ResourceConstants.ReadDouble(139208), rowY);
                var dbtext = new DBText();
                // rowY is in scaled drawing units, so it is divided by verticalScale to get back
                // to a level. For example, datum 100, rowY 10 and scale 2 give 105.
                var level = Math.Round(datum + rowY / verticalScale, ResourceConstants.ReadInt32(139216));
                // The level is rounded to a stored number of decimals and formatted with a stored
                // format string. The text height is the shared setting, not a per-call value.
                dbtext.TextString = level.ToString(StringTable.ReadInternedString(24620));
                dbtext.Height = CYLAVIO.Settings.defaultConstants.txtHeight;
                var labelPoint = zero + new Vector2d(ResourceConstants.ReadDouble(139220), ResourceConstants.ReadDouble(139228));
                // The first label, at rowY == 0, uses a different justification from the rest so
                // that it does not run past the bottom of the scale.
                dbtext.Justify = (AttachmentPoint)(rowY == 0 ? ResourceConstants.ReadInt32(139240) : ResourceConstants.ReadInt32(139236));
                dbtext.Position = new Point3d(labelPoint.X, labelPoint.Y, ResourceConstants.ReadDouble(139244));
                dbtext.AlignmentPoint = new Point3d(labelPoint.X, labelPoint.Y, ResourceConstants.ReadDouble(139252));
                dbtext.TransformBy(Matrix3d.Displacement(toBase));
                dbtext.Layer = gridtext;
                dbtext.ColorIndex = ResourceConstants.ReadInt32(139260);
                dbtext.TextStyleId = gridTextStyleId;
                list.Add(dbtext);

                // The first tick is placed at fixed stored offsets from the label's y, so its size
                // does not change with the grid spacing.
                var line = new Line();
                var tickBase = new Point2d(ResourceConstants.ReadDouble(139264), labelPoint.Y);
                v = tickBase + new Vector2d(ResourceConstants.ReadDouble(139272), ResourceConstants.ReadDouble(139280));
                line.StartPoint = new Point3d(v.X, v.Y, ResourceConstants.ReadDouble(139288));
                v = v + new Vector2d(ResourceConstants.ReadDouble(139296), ResourceConstants.ReadDouble(139304));
                line.EndPoint = new Point3d(v.X, v.Y, ResourceConstants.ReadDouble(139312));
                line.Layer = gridlines;
                line.ColorIndex = ResourceConstants.ReadInt32(139320);
                line.TransformBy(Matrix3d.Displacement(toBase));
                list.Add(line);

                line = new Line();
                tickBase = new Point2d(ResourceConstants.ReadDouble(139324), labelPoint.Y);
                // The second tick is offset vertically by the scaled row spacing divided by a
                // stored divisor, so it moves with the spacing. For example, interval 5 at scale 2
                // gives 10 divided by that divisor.
                v = tickBase + new Vector2d(ResourceConstants.ReadDouble(139332), gridInterval * verticalScale / ResourceConstants.ReadDouble(139340));
                line.StartPoint = new Point3d(v.X, v.Y, ResourceConstants.ReadDouble(139348));
                v = v + new Vector2d(ResourceConstants.ReadDouble(139356), ResourceConstants.ReadDouble(139364));
                line.EndPoint = new Point3d(v.X, v.Y, ResourceConstants.ReadDouble(139372));
                line.Layer = gridlines;
                line.ColorIndex = ResourceConstants.ReadInt32(139380);
                line.TransformBy(Matrix3d.Displacement(toBase));
                list.Add(line);
            }

            // The outer border is always drawn, whatever drawTable is set to. It is sectionWidth
            // plus a stored margin wide and graphTop tall, and it goes on the border layer.
            var polyline7 = new Polyline();
            v = new Point2d(ResourceConstants.ReadDouble(139388), ResourceConstants.ReadDouble(139396));
            polyline7.AddVertexAt(ResourceConstants.ReadInt32(139404), v, ResourceConstants.ReadDouble(139408), ResourceConstants.ReadDouble(139416), ResourceConstants.ReadDouble(139424));
            v = v + new Vector2d(sectionWidth + ResourceConstants.ReadDouble(139432), ResourceConstants.ReadDouble(139440));
            polyline7.AddVertexAt(ResourceConstants.ReadInt32(139448), v, ResourceConstants.ReadDouble(139452), ResourceConstants.ReadDouble(139460), ResourceConstants.ReadDouble(139468));
            v = v + new Vector2d(ResourceConstants.ReadDouble(139476), graphTop);
            polyline7.AddVertexAt(ResourceConstants.ReadInt32(139484), v, ResourceConstants.ReadDouble(139488), ResourceConstants.ReadDouble(139496), ResourceConstants.ReadDouble(139504));
            v = v + new Vector2d(-sectionWidth - ResourceConstants.ReadDouble(139512), ResourceConstants.ReadDouble(139520));
            polyline7.AddVertexAt(ResourceConstants.ReadInt32(139528), v, ResourceConstants.ReadDouble(139532), ResourceConstants.ReadDouble(139540), ResourceConstants.ReadDouble(139548));
            polyline7.Closed = ResourceConstants.ReadInt32(139556) != 0;
            polyline7.Layer = border;
            polyline7.ColorIndex = ResourceConstants.ReadInt32(139560);
            polyline7.TransformBy(Matrix3d.Displacement(toBase));
            list.Add(polyline7);

            // With a table, a frame and two divider lines are drawn. Without one, offset numbers
            // are written along the axis at each grid column instead.
            if (drawTable)
            {
                polyline = new Polyline();
                v = new Point2d(ResourceConstants.ReadDouble(139564), ResourceConstants.ReadDouble(139572));
                polyline.AddVertexAt(ResourceConstants.ReadInt32(139580), v, ResourceConstants.ReadDouble(139584), ResourceConstants.ReadDouble(139592), ResourceConstants.ReadDouble(139600));
                v = v + new Vector2d(sectionWidth + ResourceConstants.ReadDouble(139608), ResourceConstants.ReadDouble(139616));
                polyline.AddVertexAt(ResourceConstants.ReadInt32(139624), v, ResourceConstants.ReadDouble(139628), ResourceConstants.ReadDouble(139636), ResourceConstants.ReadDouble(139644));
                v = v + new Vector2d(ResourceConstants.ReadDouble(139652), ResourceConstants.ReadDouble(139660));
                polyline.AddVertexAt(ResourceConstants.ReadInt32(139668), v, ResourceConstants.ReadDouble(139672), ResourceConstants.ReadDouble(139680), ResourceConstants.ReadDouble(139688));
                v = v + new Vector2d(-sectionWidth - ResourceConstants.ReadDouble(139696), ResourceConstants.ReadDouble(139704));
                polyline.AddVertexAt(ResourceConstants.ReadInt32(139712), v, ResourceConstants.ReadDouble(139716), ResourceConstants.ReadDouble(139724), ResourceConstants.ReadDouble(139732));
                polyline.Closed = ResourceConstants.ReadInt32(139740) != 0;
                polyline.Layer = border;
                polyline.ColorIndex = ResourceConstants.ReadInt32(139744);
                polyline.TransformBy(Matrix3d.Displacement(toBase));
                list.Add(polyline);

                // The first divider's ends are stored constants, so it does not scale with the
                // section. The second divider spans sectionWidth plus a stored margin.
                var line = new Line();
                v = new Point2d(ResourceConstants.ReadDouble(139748), ResourceConstants.ReadDouble(139756));
                line.StartPoint = new Point3d(v.X, v.Y, ResourceConstants.ReadDouble(139764));
                v = v + new Vector2d(ResourceConstants.ReadDouble(139772), ResourceConstants.ReadDouble(139780));
                line.EndPoint = new Point3d(v.X, v.Y, ResourceConstants.ReadDouble(139788));
                line.Layer = table;
                line.ColorIndex = ResourceConstants.ReadInt32(139796);
                line.TransformBy(Matrix3d.Displacement(toBase));
                list.Add(line);

                line = new Line();
                v = new Point2d(ResourceConstants.ReadDouble(139800), ResourceConstants.ReadDouble(139808));
                line.StartPoint = new Point3d(v.X, v.Y, ResourceConstants.ReadDouble(139816));
                v = v + new Vector2d(sectionWidth + ResourceConstants.ReadDouble(139824), ResourceConstants.ReadDouble(139832));
                line.EndPoint = new Point3d(v.X, v.Y, ResourceConstants.ReadDouble(139840));
                line.Layer = table;
                line.ColorIndex = ResourceConstants.ReadInt32(139848);
                line.TransformBy(Matrix3d.Displacement(toBase));
                list.Add(line);
            }
            else
            {
                // Label columns use the same start rule and upward walk as the vertical grid
                // lines, so each label uses the absolute offset labelX as its text.
                var labelStart = leftOffset < ResourceConstants.ReadDouble(139852) ? ResourceConstants.ReadInt32(139860) : (int)leftOffset;
                for (var labelX = labelStart; (labelX > (int)Math.Ceiling(rightLimit) ? 1 : 0) == ResourceConstants.ReadInt32(139928); labelX += gridInterval)
                {
                    zero = new Point2d(labelX - leftOffset, ResourceConstants.ReadDouble(139864));
                    // The remainder test splits labels into two groups that get different sizes
                    // and justification. C# % keeps the sign of the dividend, so negative labelX
                    // values give remainders of zero or less.
                    if (labelX % (ResourceConstants.ReadInt32(139880) * gridInterval) == ResourceConstants.ReadInt32(139884))
                    {
                        list.Add(DrawingTextFactory.MakeText(nsl, origin, zero, ResourceConstants.ReadDouble(139888), ResourceConstants.ReadDouble(139896), labelX.ToString(StringTable.ReadInternedString(24620)), (AttachmentPoint)ResourceConstants.ReadInt32(139904), gridTextStyleId));
                    }
                    else
                    {
                        list.Add(DrawingTextFactory.MakeText(nsl, origin, zero, ResourceConstants.ReadDouble(139908), ResourceConstants.ReadDouble(139916), labelX.ToString(StringTable.ReadInternedString(24620)), (AttachmentPoint)ResourceConstants.ReadInt32(139924), gridTextStyleId));
                    }
                }
                if (leftOffset < ResourceConstants.ReadDouble(139932))
                {
                    // The downward pass starts from a fixed stored value and subtracts
                    // gridInterval each time. The test compares against leftOffset rounded down,
                    // for example -12.4 gives -13.
                    for (var labelX = ResourceConstants.ReadInt32(139940); (labelX < (int)Math.Floor(leftOffset) ? 1 : 0) == ResourceConstants.ReadInt32(140008); labelX -= gridInterval)
                    {
                        zero = new Point2d(labelX - leftOffset, ResourceConstants.ReadDouble(139944));
                        if (labelX % (ResourceConstants.ReadInt32(139960) * gridInterval) == ResourceConstants.ReadInt32(139964))
                        {
                            list.Add(DrawingTextFactory.MakeText(nsl, origin, zero, ResourceConstants.ReadDouble(139968), ResourceConstants.ReadDouble(139976), labelX.ToString(StringTable.ReadInternedString(24620)), (AttachmentPoint)ResourceConstants.ReadInt32(139984), gridTextStyleId));
                        }
                        else
                        {
                            list.Add(DrawingTextFactory.MakeText(nsl, origin, zero, ResourceConstants.ReadDouble(139988), ResourceConstants.ReadDouble(139996), labelX.ToString(StringTable.ReadInternedString(24620)), (AttachmentPoint)ResourceConstants.ReadInt32(140004), gridTextStyleId));
                        }
                    }
                }
            }

            // The title's x comes from the width parameter divided by a stored divisor, not from
            // sectionWidth. Its y sits a stored distance above graphTop.
            v = new Point2d(width / ResourceConstants.ReadDouble(140020), graphTop + ResourceConstants.ReadDouble(140028));
            var sectionTitle = CrossSectionNameReader.GetTitle(xSection);
            list.Add(GridLabelFactory.Create(title, origin, v, ResourceConstants.ReadDouble(140036), ResourceConstants.ReadDouble(140044), sectionTitle, titleTextStyleId));
            // This has the same shape as the centre-line test, but it uses its own stored
            // thresholds and flag. It decides whether two fixed texts are placed near the
            // centre-line x.
            var showCentreLabels = !(minOffset <= ResourceConstants.ReadDouble(140052)) ? (byte)ResourceConstants.ReadInt32(140072) != 0 : (!(maxOffset >= ResourceConstants.ReadDouble(140060)) ? 1 : 0) == ResourceConstants.ReadInt32(140068);
            if (showCentreLabels)
            {
                v = new Point2d(-SectionBaseReader.Read(xSection), graphTop + ResourceConstants.ReadDouble(140076));
                list.Add(DrawingTextFactory.MakeText(title, origin, v, ResourceConstants.ReadDouble(140084), ResourceConstants.ReadDouble(140092), StringTable.ReadInternedString(161549), (AttachmentPoint)ResourceConstants.ReadInt32(140100), titleTextStyleId));
                // The second text is shifted right of the centre-line x by a stored amount. Both
                // texts share the same title layer and style.
                v = new Point2d(-SectionBaseReader.Read(xSection) + ResourceConstants.ReadDouble(140104), graphTop + ResourceConstants.ReadDouble(140112));
                list.Add(DrawingTextFactory.MakeText(title, origin, v, ResourceConstants.ReadDouble(140120), ResourceConstants.ReadDouble(140128), StringTable.ReadInternedString(161552), (AttachmentPoint)ResourceConstants.ReadInt32(140136), titleTextStyleId));
            }

            if (drawTable)
            {
                // The table headings sit at fixed stored positions, so they do not move with the
                // section width or height.
                v = new Point2d(ResourceConstants.ReadDouble(140172), ResourceConstants.ReadDouble(140180));
                list.Add(DrawingTextFactory.MakeText(nsl, origin, v, ResourceConstants.ReadDouble(140188), ResourceConstants.ReadDouble(140196), StringTable.ReadInternedString(29205), (AttachmentPoint)ResourceConstants.ReadInt32(140204), titleTextStyleId));
                v = new Point2d(ResourceConstants.ReadDouble(140208), ResourceConstants.ReadDouble(140216));
                list.Add(DrawingTextFactory.MakeText(nsl, origin, v, ResourceConstants.ReadDouble(140224), ResourceConstants.ReadDouble(140232), StringTable.ReadInternedString(161555), (AttachmentPoint)ResourceConstants.ReadInt32(140240), titleTextStyleId));
                v = new Point2d(ResourceConstants.ReadDouble(140276), graphTop + ResourceConstants.ReadDouble(140284));
                // Each side label depends on one test only: the left one on minOffset against a
                // threshold, and the right one on maxOffset. The right label is placed a stored
                // distance in from sectionWidth.
                if ((!(minOffset <= ResourceConstants.ReadDouble(140292)) ? 1 : 0) == ResourceConstants.ReadInt32(140300))
                {
                    list.Add(DrawingTextFactory.MakeText(nsl, origin, v, ResourceConstants.ReadDouble(140304), ResourceConstants.ReadDouble(140312), StringTable.ReadInternedString(161568), (AttachmentPoint)ResourceConstants.ReadInt32(140320), titleTextStyleId));
                }
                v = new Point2d(sectionWidth - ResourceConstants.ReadDouble(140324), graphTop + ResourceConstants.ReadDouble(140332));
                if (maxOffset > ResourceConstants.ReadDouble(140340))
                {
                    list.Add(DrawingTextFactory.MakeText(nsl, origin, v, ResourceConstants.ReadDouble(140348), ResourceConstants.ReadDouble(140356), StringTable.ReadInternedString(161575), (AttachmentPoint)ResourceConstants.ReadInt32(140364), titleTextStyleId));
                }
                // labelTextHeight is one shared text setting for every elevation and offset label in the
                // table.
                var labelTextHeight = ResourceConstants.ReadDouble(140368);
                // Each LabelPair produces an elevation text with a tick, then an offset text with
                // a tick, all on the table rows. An empty LabelPairs list leaves the table with
                // headings only.
                foreach (LabelPair labelPair in xSection.LabelPairs)
                {
                    // location uses the raw offset. The text gets the -base shift through
                    // labelPosition, while the tick gets the same shift through its displacement,
                    // so both end up at the same x.
                    var location = new Point2d(LabelPairRdGetter.GetOffset(labelPair), ResourceConstants.ReadDouble(140376));
                    var labelPosition = location + new Vector2d(-SectionBaseReader.Read(xSection), ResourceConstants.ReadDouble(140384));
                    var elevationValue = Math.Round(LabelPairElevationGetter.GetValue(labelPair), ResourceConstants.ReadInt32(140400));
                    // The justification is chosen by exact double equality between the pair's
                    // offset and a stored value. An offset that is only nearly equal takes the
                    // other branch.
                    list.Add(DrawingTextFactory.MakeText(nsl, origin, labelPosition, ResourceConstants.ReadDouble(140392), labelTextHeight, elevationValue.ToString(StringTable.ReadInternedString(89560)), (AttachmentPoint)(LabelPairRdGetter.GetOffset(labelPair) == ResourceConstants.ReadDouble(140404) ? ResourceConstants.ReadInt32(140416) : ResourceConstants.ReadInt32(140412)), gridTextStyleId));
                    var line2 = new Line();
                    v = Point2dTranslator.Apply(location, new Vector2d(ResourceConstants.ReadDouble(140420), ResourceConstants.ReadDouble(140428)));
                    line2.StartPoint = new Point3d(v.X, v.Y, ResourceConstants.ReadDouble(140436));
                    v = v + new Vector2d(ResourceConstants.ReadDouble(140444), ResourceConstants.ReadDouble(140452));
                    line2.EndPoint = new Point3d(v.X, v.Y, ResourceConstants.ReadDouble(140460));
                    line2.Layer = table;
                    line2.ColorIndex = ResourceConstants.ReadInt32(140468);
                    // The displacement adds (-base, …) to toBase, which moves the tick from raw
                    // offset space into the same local x as the text above it.
                    line2.TransformBy(Matrix3d.Displacement(toBase + new Vector3d(-SectionBaseReader.Read(xSection), ResourceConstants.ReadDouble(140472), ResourceConstants.ReadDouble(140480))));
                    list.Add(line2);

                    location = new Point2d(LabelPairRdGetter.GetOffset(labelPair), ResourceConstants.ReadDouble(140488));
                    labelPosition = location + new Vector2d(-SectionBaseReader.Read(xSection), ResourceConstants.ReadDouble(140496));
                    // The offset is rounded to a stored number of decimals and formatted with its
                    // own stored format string, which differs from the one used for the elevation
                    // text.
                    var offsetValue = Math.Round(LabelPairRdGetter.GetOffset(labelPair), ResourceConstants.ReadInt32(140512));
                    list.Add(DrawingTextFactory.MakeText(nsl, origin, labelPosition, ResourceConstants.ReadDouble(140504), labelTextHeight, offsetValue.ToString(StringTable.ReadInternedString(29420)), (AttachmentPoint)(LabelPairRdGetter.GetOffset(labelPair) == ResourceConstants.ReadDouble(140516) ? ResourceConstants.ReadInt32(140528) : ResourceConstants.ReadInt32(140524)), gridTextStyleId));
                    var line3 = new Line();
                    v = Point2dTranslator.Apply(location, new Vector2d(ResourceConstants.ReadDouble(140532), ResourceConstants.ReadDouble(140540)));
                    line3.StartPoint = new Point3d(v.X, v.Y, ResourceConstants.ReadDouble(140548));
                    v = v + new Vector2d(ResourceConstants.ReadDouble(140556), ResourceConstants.ReadDouble(140564));
                    line3.EndPoint = new Point3d(v.X, v.Y, ResourceConstants.ReadDouble(140572));
                    line3.Layer = table;
                    line3.ColorIndex = ResourceConstants.ReadInt32(140580);
                    line3.TransformBy(Matrix3d.Displacement(toBase + new Vector3d(-SectionBaseReader.Read(xSection), ResourceConstants.ReadDouble(140584), ResourceConstants.ReadDouble(140592))));
                    list.Add(line3);
                }
            }
            // The profile is added last, after the frame, grid, scale, border, table and labels,
            // so it is the final entry in the returned list.
            list.Add(profileLine);
            return list;
        }
    }
}
