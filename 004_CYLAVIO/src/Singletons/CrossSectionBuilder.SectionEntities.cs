/*
 * Builds the list of entities for one cross-section sheet. The sheet has a frame, a ground
 * profile, optional grid lines, elevation labels with ticks and an outer border. It then adds
 * either a label table of per-pair elevations and offsets or a row of station numbers along the
 * bottom. The frame width comes from the section's start offset and its rounded-up maximum value,
 * and its height from the requested height plus one scaled grid interval. Geometry is laid out in
 * local coordinates, with offset startOffset at X zero and the datum at Y zero, then displaced by
 * the vector from the origin to a base point built from the insertion point. The profile carries
 * xdata and is appended last.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using CYLAVIO.Settings;
using CYLAVIO.Models.Topography;
namespace Singletons
{
   internal partial class CrossSectionBuilder
   {
      /// <summary>
      /// height sets the table height before the scaled interval is added. width is used solely to
      /// place the title, and insertionPoint supplies the X and Y of the base point. datum is the
      /// elevation that lands on local Y zero. gridInterval is the step on both axes and is
      /// multiplied by verticalScale vertically. drawGrid adds grid lines, and drawLabelTable
      /// chooses the label table over the bottom station numbers.
      /// </summary>
      public static List<Entity> DrawCrossSection(XSection section, double height, double width, Point3d insertionPoint, double datum, bool drawGrid, int gridInterval, bool drawLabelTable = true, double verticalScale = 1d)
      {
         // Style setup runs before the title and grid style ids are read from TextStyleIds, and
         // every text entity below takes one of those two ids.
         CrossSectionBuilder2.ApplyTextStyles();
         // Layers are captured once up front, and each entity built below is assigned one of these
         // seven.
         var tableLayer = Layers.xSec_Table_Layer;
         var profileLayer = Layers.xSec_Profile_Layer;
         var gridLinesLayer = Layers.xSec_GridLines_Layer;
         var borderLayer = Layers.xSec_Border_Layer;
         var nslLayer = Layers.xSec_NSL_Layer;
         var gridTextLayer = Layers.xSec_GridText_Layer;
         var titleLayer = Layers.xSec_Title_Layer;
         var titleStyleId = TextStyleIds.XSEC_TS_TITLE_id;
         var gridStyleId = TextStyleIds.XSEC_TS_GRID_id;
         var elevations = SectionOffsetElevationReader.GetElevations(section);
         // minOffset is the smallest value of one selector and maxOffset the largest of a second
         // selector over the section's points. Each delegate is cached in a static field by the ??
         // assignment, so it is created once and reused on later calls. Both Enumerable calls
         // throw InvalidOperationException for a section with no points, so an empty section fails
         // here before any entity exists.
         var minOffset = Enumerable.Min(elevations, ElevationSelectors.OffElvMinSelectorE ?? (ElevationSelectors.OffElvMinSelectorE = new Func<offElv, double>(ElevationSelectors.Instance.GetOffElvElevationE)));
         // The point list is fetched again rather than reusing elevations. maxOffset feeds
         // endOffset and, through it, the table width and the grid and station loops.
         var maxOffset = Enumerable.Max(SectionOffsetElevationReader.GetElevations(section), ElevationSelectors.OffElvMinSelectorF ?? (ElevationSelectors.OffElvMinSelectorF = new Func<offElv, double>(ElevationSelectors.Instance.GetOffElvElevationF)));
         // The scaled interval is truncated to an int. gridInterval 5 with verticalScale 2.5 gives
         // 12, while 5 with 0.1 gives 0 and adds nothing to tableHeight.
         var scaledInterval = (int)(gridInterval * verticalScale);
         var startOffset = SectionBaseReader.GetStartOffset(section);
         // endOffset rounds maxOffset up to a whole value and adds a stored amount. Both the
         // vertical grid loop and the station loop stop against it.
         var endOffset = Math.Ceiling(maxOffset) + ResourceConstants.ReadDouble(140600);
         // Taking the absolute difference keeps the width positive whichever bound is larger:
         // startOffset -20 and endOffset 35 give 55.
         var tableWidth = AbsoluteValueCalculator.Evaluate(startOffset - endOffset);
         // Height is the rounded-up height plus one scaled interval: height 37.2 with
         // scaledInterval 12 gives 38 + 12 = 50.
         var tableHeight = Math.Ceiling(height) + scaledInterval;
         var entities = EntityListFactory.CreateEntityList();
         var frame = EmptyPolylineFactory.CreatePolyline();
         var cursor = new Point2d();
         // The cursor walks the frame outline. The first vertex uses its own stored coordinates.
         // The cursor then moves across by tableWidth, up by tableHeight and back by -tableWidth,
         // each move adding a stored amount on the other axis, and a vertex is added after each
         // move.
         Point2dAssigner.Assign(ref cursor, ResourceConstants.ReadDouble(140608), ResourceConstants.ReadDouble(140616));
         PolylineVertexAtIndexAdder.AddVertex(frame, ResourceConstants.ReadInt32(140624), new Point2d(ResourceConstants.ReadDouble(140628), ResourceConstants.ReadDouble(140636)), ResourceConstants.ReadDouble(140644), ResourceConstants.ReadDouble(140652), ResourceConstants.ReadDouble(140660));
         cursor = Point2dVectorAdder.Translate(cursor, new Vector2d(tableWidth, ResourceConstants.ReadDouble(140668)));
         PolylineVertexAtIndexAdder.AddVertex(frame, ResourceConstants.ReadInt32(140676), new Point2d(Point2dCoordinateReader.GetX(ref cursor), Point2dXYAccessor.GetY(ref cursor)), ResourceConstants.ReadDouble(140680), ResourceConstants.ReadDouble(140688), ResourceConstants.ReadDouble(140696));
         cursor = Point2dVectorAdder.Translate(cursor, new Vector2d(ResourceConstants.ReadDouble(140704), tableHeight));
         PolylineVertexAtIndexAdder.AddVertex(frame, ResourceConstants.ReadInt32(140712), new Point2d(Point2dCoordinateReader.GetX(ref cursor), Point2dXYAccessor.GetY(ref cursor)), ResourceConstants.ReadDouble(140716), ResourceConstants.ReadDouble(140724), ResourceConstants.ReadDouble(140732));
         cursor = Point2dVectorAdder.Translate(cursor, new Vector2d(-tableWidth, ResourceConstants.ReadDouble(140740)));
         PolylineVertexAtIndexAdder.AddVertex(frame, ResourceConstants.ReadInt32(140748), new Point2d(Point2dCoordinateReader.GetX(ref cursor), Point2dXYAccessor.GetY(ref cursor)), ResourceConstants.ReadDouble(140752), ResourceConstants.ReadDouble(140760), ResourceConstants.ReadDouble(140768));
         PolylineClosureLinetypeSetter.SetClosed(frame, ResourceConstants.ReadInt32(140776) != 0);
         EntityLayerSetter.SetLayer(frame, tableLayer);
         EntityColorIndexSetter.SetColorIndex(frame, ResourceConstants.ReadInt32(140780));
         var basePoint = new Point3d();
         // The base point keeps the insertion point's X and Y but takes a stored Z, so the
         // insertion point's own Z does not reach the drawing.
         Point3dAssigner.Assign(ref basePoint, Point3dPlanarCoordinateReader.GetX(ref insertionPoint), Point3dYReader.GetY(ref insertionPoint), ResourceConstants.ReadDouble(140784));
         // Every line, polyline and label built below is moved by this same vector, basePoint
         // minus the origin, so all local coordinates share one base. A new entity added to this
         // method needs the same transform, or it stays at its local position.
         EntityMatrixTransformer.Transform(frame, DisplacementMatrixFactory.Displacement(Point3dSubtractor.Subtract(basePoint, OriginMappingAndClockFactory.Origin())));
         EntityListAdder.AddEntity(entities, frame);
         var center = new Point2d();
         // The center is built from two frame vertices per axis, summed and divided by a stored
         // divisor. The vertices are read after the frame's displacement step, and the result is
         // later written into the profile's xdata.
         var vertex = PolylinePoint2dAtIndexGetter.GetVertex(frame, ResourceConstants.ReadInt32(140808));
         var firstX = Point2dCoordinateReader.GetX(ref vertex);
         vertex = PolylinePoint2dAtIndexGetter.GetVertex(frame, ResourceConstants.ReadInt32(140812));
         var centerX = (firstX + Point2dCoordinateReader.GetX(ref vertex)) / ResourceConstants.ReadDouble(140816);
         vertex = PolylinePoint2dAtIndexGetter.GetVertex(frame, ResourceConstants.ReadInt32(140824));
         var firstY = Point2dXYAccessor.GetY(ref vertex);
         vertex = PolylinePoint2dAtIndexGetter.GetVertex(frame, ResourceConstants.ReadInt32(140828));
         Point2dAssigner.Assign(ref center, centerX, (firstY + Point2dXYAccessor.GetY(ref vertex)) / ResourceConstants.ReadDouble(140832));
         var profile = EmptyPolylineFactory.CreatePolyline();
         // Profile vertices start at a stored index and advance by a stored step per point. Points
         // are taken in the order the section returns them, with no sorting by offset.
         var vertexIndex = ResourceConstants.ReadInt32(140840);
         var enumerator = OffsetElevationEnumeratorFactory.GetEnumerator(SectionOffsetElevationReader.GetElevations(section));
         try
         {
            while (OffsetElevationEnumeratorAdvancer.MoveNext(ref enumerator))
            {
               var point = OffsetElevationEnumeratorReader.GetCurrent(ref enumerator);
               // Each point maps to local X = offset - startOffset and Y = (elevation - datum) *
               // verticalScale. With startOffset -20, datum 100 and verticalScale 2, a point at
               // offset 12.5 and elevation 104.3 lands at (32.5, 8.6). Only Y is scaled, so
               // horizontal spacing stays in offset units.
               PolylineVertexAtIndexAdder.AddVertex(profile, vertexIndex, new Point2d(OffElvOffsetReader.GetOffset(point) - SectionBaseReader.GetStartOffset(section), (OffElvElevationReader.GetElevation(point) - datum) * verticalScale), ResourceConstants.ReadDouble(140852), ResourceConstants.ReadDouble(140860), ResourceConstants.ReadDouble(140868));
               vertexIndex += ResourceConstants.ReadInt32(140876);
            }
         }
         finally
         {
            // The finally block disposes the enumerator even when adding a vertex throws.
            enumerator.Dispose();
         }
         EntityLayerSetter.SetLayer(profile, profileLayer);
         EntityColorIndexSetter.SetColorIndex(profile, ResourceConstants.ReadInt32(140880));
         EntityMatrixTransformer.Transform(profile, DisplacementMatrixFactory.Displacement(Point3dSubtractor.Subtract(basePoint, OriginMappingAndClockFactory.Origin())));
         // The profile's xdata holds, in this order, the application name, the datum, and the
         // center as the text of X, a separator string and Y. Any reader of these values depends
         // on that order and on both numbers being written as text.
         var xdata = ResultBufferFactory.Create();
         ResultBufferValueAdder.Add(xdata, new TypedValue(ResourceConstants.ReadInt32(140884), XdataApps.xdataXLSECapp));
         ResultBufferValueAdder.Add(xdata, new TypedValue(ResourceConstants.ReadInt32(140888), datum));
         var typeCode = ResourceConstants.ReadInt32(140892);
         var number = Point2dCoordinateReader.GetX(ref center);
         // ToText takes its value by ref, so number is reused as scratch, first for X and then for
         // Y.
         var xText = DoubleBoxer.ToText(ref number);
         var separator = StringTable.ReadInternedString(29358);
         number = Point2dXYAccessor.GetY(ref center);
         ResultBufferValueAdder.Add(xdata, new TypedValue(typeCode, string.Concat(xText, separator, DoubleBoxer.ToText(ref number))));
         DbObjectXDataSetter.SetXData(profile, xdata);
         var lineStart = Point2dOriginFactory.Create();
         var lineEnd = Point2dOriginFactory.Create();
         // The center line is vertical at X = -startOffset, where offset zero falls in local
         // coordinates; startOffset -20 puts it at X 20. It runs from a stored Y up to
         // tableHeight.
         Point2dAssigner.Assign(ref lineStart, -SectionBaseReader.GetStartOffset(section), ResourceConstants.ReadDouble(140896));
         Point2dAssigner.Assign(ref lineEnd, -SectionBaseReader.GetStartOffset(section), tableHeight);
         var centerLine = EmptyPolylineFactory.CreatePolyline();
         PolylineVertexAtIndexAdder.AddVertex(centerLine, ResourceConstants.ReadInt32(140904), lineStart, ResourceConstants.ReadDouble(140908), ResourceConstants.ReadDouble(140916), ResourceConstants.ReadDouble(140924));
         PolylineVertexAtIndexAdder.AddVertex(centerLine, ResourceConstants.ReadInt32(140932), lineEnd, ResourceConstants.ReadDouble(140936), ResourceConstants.ReadDouble(140944), ResourceConstants.ReadDouble(140952));
         EntityColorIndexSetter.SetColorIndex(centerLine, ResourceConstants.ReadInt32(140960));
         EntityMatrixTransformer.Transform(centerLine, DisplacementMatrixFactory.Displacement(Point3dSubtractor.Subtract(basePoint, OriginMappingAndClockFactory.Origin())));
         EntityLayerSetter.SetLayer(centerLine, gridLinesLayer);
         // The center line is built and styled either way but added only when this test passes. If
         // minOffset is at most the first stored bound, whether maxOffset reaches the second bound
         // is compared with a stored flag; otherwise a stored flag alone decides. A test of the
         // same shape, with its own stored bounds, later controls the two texts beside this line.
         if (minOffset <= ResourceConstants.ReadDouble(140964) ? (!(maxOffset >= ResourceConstants.ReadDouble(140972)) ? 1 : 0) == ResourceConstants.ReadInt32(140980) : ResourceConstants.ReadInt32(140984) != 0)
         {
            EntityListAdder.AddEntity(entities, centerLine);
         }
         if (drawGrid)
         {
            // The first vertical line sits at a stored whole offset when startOffset is below a
            // stored threshold. Otherwise it sits at startOffset truncated toward zero: 12.7 gives
            // 12, drawn at local X 12 - 12.7 = -0.7.
            var firstOffset = startOffset < ResourceConstants.ReadDouble(140988) ? ResourceConstants.ReadInt32(140996) : (int)startOffset;
            var gridOffset = firstOffset;
            // Vertical lines step by the unscaled gridInterval because X is never scaled. The loop
            // continues while comparing gridOffset with the rounded-up endOffset matches a stored
            // flag, and each line spans from a stored Y to tableHeight.
            for (; (gridOffset > (int)Math.Ceiling(endOffset) ? 1 : 0) == ResourceConstants.ReadInt32(141068); gridOffset += gridInterval)
            {
               Point2dAssigner.Assign(ref lineStart, gridOffset - startOffset, ResourceConstants.ReadDouble(141000));
               Point2dAssigner.Assign(ref lineEnd, gridOffset - startOffset, tableHeight);
               var gridLine = EmptyPolylineFactory.CreatePolyline();
               PolylineVertexAtIndexAdder.AddVertex(gridLine, ResourceConstants.ReadInt32(141008), lineStart, ResourceConstants.ReadDouble(141012), ResourceConstants.ReadDouble(141020), ResourceConstants.ReadDouble(141028));
               PolylineVertexAtIndexAdder.AddVertex(gridLine, ResourceConstants.ReadInt32(141036), lineEnd, ResourceConstants.ReadDouble(141040), ResourceConstants.ReadDouble(141048), ResourceConstants.ReadDouble(141056));
               EntityMatrixTransformer.Transform(gridLine, DisplacementMatrixFactory.Displacement(Point3dSubtractor.Subtract(basePoint, OriginMappingAndClockFactory.Origin())));
               EntityLayerSetter.SetLayer(gridLine, gridLinesLayer);
               EntityColorIndexSetter.SetColorIndex(gridLine, ResourceConstants.ReadInt32(141064));
               EntityListAdder.AddEntity(entities, gridLine);
            }
            // For sections starting on the negative side, a second pass steps left from one
            // interval below firstOffset by gridInterval, drawing further vertical lines while
            // they stay at or above startOffset.
            if (startOffset < ResourceConstants.ReadDouble(141072))
            {
               var leftOffset = firstOffset - gridInterval;
               for (; (!(leftOffset >= startOffset) ? 1 : 0) == ResourceConstants.ReadInt32(141148); leftOffset -= gridInterval)
               {
                  Point2dAssigner.Assign(ref lineStart, leftOffset - startOffset, ResourceConstants.ReadDouble(141080));
                  Point2dAssigner.Assign(ref lineEnd, leftOffset - startOffset, tableHeight);
                  var gridLine = EmptyPolylineFactory.CreatePolyline();
                  PolylineVertexAtIndexAdder.AddVertex(gridLine, ResourceConstants.ReadInt32(141088), lineStart, ResourceConstants.ReadDouble(141092), ResourceConstants.ReadDouble(141100), ResourceConstants.ReadDouble(141108));
                  PolylineVertexAtIndexAdder.AddVertex(gridLine, ResourceConstants.ReadInt32(141116), lineEnd, ResourceConstants.ReadDouble(141120), ResourceConstants.ReadDouble(141128), ResourceConstants.ReadDouble(141136));
                  EntityMatrixTransformer.Transform(gridLine, DisplacementMatrixFactory.Displacement(Point3dSubtractor.Subtract(basePoint, OriginMappingAndClockFactory.Origin())));
                  EntityLayerSetter.SetLayer(gridLine, gridLinesLayer);
                  EntityColorIndexSetter.SetColorIndex(gridLine, ResourceConstants.ReadInt32(141144));
                  EntityListAdder.AddEntity(entities, gridLine);
               }
            }
            var gridLevel = ResourceConstants.ReadInt32(141152);
            // Horizontal grid lines step up by the truncated scaled interval, held at no less
            // than 1, until they pass tableHeight.
            for (; (gridLevel > (int)tableHeight ? 1 : 0) == ResourceConstants.ReadInt32(141224); gridLevel += Math.Max(1, (int)(gridInterval * verticalScale)))
            {
               // Horizontal lines run from a stored X to tableWidth at Y = gridLevel. That value
               // is already in scaled local units, so unlike the vertical passes nothing is
               // subtracted from it.
               Point2dAssigner.Assign(ref lineStart, ResourceConstants.ReadDouble(141156), gridLevel);
               Point2dAssigner.Assign(ref lineEnd, tableWidth, gridLevel);
               var gridLine = EmptyPolylineFactory.CreatePolyline();
               PolylineVertexAtIndexAdder.AddVertex(gridLine, ResourceConstants.ReadInt32(141164), lineStart, ResourceConstants.ReadDouble(141168), ResourceConstants.ReadDouble(141176), ResourceConstants.ReadDouble(141184));
               PolylineVertexAtIndexAdder.AddVertex(gridLine, ResourceConstants.ReadInt32(141192), lineEnd, ResourceConstants.ReadDouble(141196), ResourceConstants.ReadDouble(141204), ResourceConstants.ReadDouble(141212));
               EntityMatrixTransformer.Transform(gridLine, DisplacementMatrixFactory.Displacement(Point3dSubtractor.Subtract(basePoint, OriginMappingAndClockFactory.Origin())));
               EntityLayerSetter.SetLayer(gridLine, gridLinesLayer);
               EntityColorIndexSetter.SetColorIndex(gridLine, ResourceConstants.ReadInt32(141220));
               EntityListAdder.AddEntity(entities, gridLine);
            }
         }
         // Elevation labels are drawn whether or not drawGrid is set. Levels climb in scaled units
         // by the same clamped step as the horizontal grid, up to the truncated height plus a
         // stored amount. With gridInterval 5 and verticalScale 2, a label appears every 10 local
         // units.
         for (var labelLevel = ResourceConstants.ReadInt32(141228); labelLevel < (int)height + ResourceConstants.ReadInt32(141408); labelLevel += Math.Max(1, (int)(gridInterval * verticalScale)))
         {
            Point2dAssigner.Assign(ref lineStart, ResourceConstants.ReadDouble(141232), labelLevel);
            var label = DbTextFactory.Create2();
            // The level is turned back into an elevation by dividing out the scale and adding the
            // datum, rounded to a stored number of digits: datum 100, verticalScale 2 and level 10
            // give 105.
            number = Math.Round(datum + labelLevel / verticalScale, ResourceConstants.ReadInt32(141240));
            DbTextStringSetter.SetText(label, DoubleToTextFormatter.Format(ref number, StringTable.ReadInternedString(24620)));
            DbTextHeightColorSetter.SetHeight(label, CYLAVIO.Settings.defaultConstants.txtHeight);
            var labelPoint = Point2dVectorAdder.Translate(lineStart, new Vector2d(ResourceConstants.ReadDouble(141244), ResourceConstants.ReadDouble(141252)));
            // The label at level 0 gets a different justification from the others; both choices
            // are stored values cast to AttachmentPoint.
            DbTextJustifySetter.SetJustify(label, (AttachmentPoint)(labelLevel == 0 ? ResourceConstants.ReadInt32(141264) : ResourceConstants.ReadInt32(141260)));
            // Position and alignment point are set to the same point. For DBText with a
            // justification other than the default, placement follows the alignment point, so
            // setting only Position would not move the text there.
            DbTextPositionSetter.SetPosition(label, new Point3d(Point2dCoordinateReader.GetX(ref labelPoint), Point2dXYAccessor.GetY(ref labelPoint), ResourceConstants.ReadDouble(141268)));
            TextAlignmentPointSetter.SetAlignmentPoint(label, new Point3d(Point2dCoordinateReader.GetX(ref labelPoint), Point2dXYAccessor.GetY(ref labelPoint), ResourceConstants.ReadDouble(141276)));
            EntityMatrixTransformer.Transform(label, DisplacementMatrixFactory.Displacement(Point3dSubtractor.Subtract(basePoint, OriginMappingAndClockFactory.Origin())));
            EntityLayerSetter.SetLayer(label, gridTextLayer);
            EntityColorIndexSetter.SetColorIndex(label, ResourceConstants.ReadInt32(141284));
            DbTextStyleIdSetter.SetTextStyle(label, gridStyleId);
            EntityListAdder.AddEntity(entities, label);
            // Each label gets two ticks. The first starts at a stored X on the label's Y, shifted
            // by one stored vector, and ends after a second stored vector. It is then displaced
            // like the lines above.
            var tick = EmptyLineFactory.CreateLine();
            var tickBase = new Point2d();
            Point2dAssigner.Assign(ref tickBase, ResourceConstants.ReadDouble(141288), Point2dXYAccessor.GetY(ref labelPoint));
            cursor = Point2dVectorAdder.Translate(tickBase, new Vector2d(ResourceConstants.ReadDouble(141296), ResourceConstants.ReadDouble(141304)));
            LineStartPointSetter.SetStartPoint(tick, new Point3d(Point2dCoordinateReader.GetX(ref cursor), Point2dXYAccessor.GetY(ref cursor), ResourceConstants.ReadDouble(141312)));
            cursor = Point2dVectorAdder.Translate(cursor, new Vector2d(ResourceConstants.ReadDouble(141320), ResourceConstants.ReadDouble(141328)));
            LineEndPointSetter.SetEndPoint(tick, new Point3d(Point2dCoordinateReader.GetX(ref cursor), Point2dXYAccessor.GetY(ref cursor), ResourceConstants.ReadDouble(141336)));
            EntityLayerSetter.SetLayer(tick, gridLinesLayer);
            EntityColorIndexSetter.SetColorIndex(tick, ResourceConstants.ReadInt32(141344));
            EntityMatrixTransformer.Transform(tick, DisplacementMatrixFactory.Displacement(Point3dSubtractor.Subtract(basePoint, OriginMappingAndClockFactory.Origin())));
            EntityListAdder.AddEntity(entities, tick);
            tick = EmptyLineFactory.CreateLine();
            Point2dAssigner.Assign(ref tickBase, ResourceConstants.ReadDouble(141348), Point2dXYAccessor.GetY(ref labelPoint));
            // The second tick's start shifts vertically by the scaled interval divided by a stored
            // divisor, so its place tracks the label spacing. With gridInterval 5 and
            // verticalScale 2, the shift is 10 over that divisor.
            cursor = Point2dVectorAdder.Translate(tickBase, new Vector2d(ResourceConstants.ReadDouble(141356), gridInterval * verticalScale / ResourceConstants.ReadDouble(141364)));
            LineStartPointSetter.SetStartPoint(tick, new Point3d(Point2dCoordinateReader.GetX(ref cursor), Point2dXYAccessor.GetY(ref cursor), ResourceConstants.ReadDouble(141372)));
            cursor = Point2dVectorAdder.Translate(cursor, new Vector2d(ResourceConstants.ReadDouble(141380), ResourceConstants.ReadDouble(141388)));
            LineEndPointSetter.SetEndPoint(tick, new Point3d(Point2dCoordinateReader.GetX(ref cursor), Point2dXYAccessor.GetY(ref cursor), ResourceConstants.ReadDouble(141396)));
            EntityLayerSetter.SetLayer(tick, gridLinesLayer);
            EntityColorIndexSetter.SetColorIndex(tick, ResourceConstants.ReadInt32(141404));
            EntityMatrixTransformer.Transform(tick, DisplacementMatrixFactory.Displacement(Point3dSubtractor.Subtract(basePoint, OriginMappingAndClockFactory.Origin())));
            EntityListAdder.AddEntity(entities, tick);
         }
         // The outer border repeats the frame's cursor walk from a stored start. It spans
         // tableWidth plus a stored extra across and tableHeight up, and goes on the border layer.
         var border = EmptyPolylineFactory.CreatePolyline();
         Point2dAssigner.Assign(ref cursor, ResourceConstants.ReadDouble(141412), ResourceConstants.ReadDouble(141420));
         PolylineVertexAtIndexAdder.AddVertex(border, ResourceConstants.ReadInt32(141428), new Point2d(Point2dCoordinateReader.GetX(ref cursor), Point2dXYAccessor.GetY(ref cursor)), ResourceConstants.ReadDouble(141432), ResourceConstants.ReadDouble(141440), ResourceConstants.ReadDouble(141448));
         cursor = Point2dVectorAdder.Translate(cursor, new Vector2d(tableWidth + ResourceConstants.ReadDouble(141456), ResourceConstants.ReadDouble(141464)));
         PolylineVertexAtIndexAdder.AddVertex(border, ResourceConstants.ReadInt32(141472), new Point2d(Point2dCoordinateReader.GetX(ref cursor), Point2dXYAccessor.GetY(ref cursor)), ResourceConstants.ReadDouble(141476), ResourceConstants.ReadDouble(141484), ResourceConstants.ReadDouble(141492));
         cursor = Point2dVectorAdder.Translate(cursor, new Vector2d(ResourceConstants.ReadDouble(141500), tableHeight));
         PolylineVertexAtIndexAdder.AddVertex(border, ResourceConstants.ReadInt32(141508), new Point2d(Point2dCoordinateReader.GetX(ref cursor), Point2dXYAccessor.GetY(ref cursor)), ResourceConstants.ReadDouble(141512), ResourceConstants.ReadDouble(141520), ResourceConstants.ReadDouble(141528));
         cursor = Point2dVectorAdder.Translate(cursor, new Vector2d(-tableWidth - ResourceConstants.ReadDouble(141536), ResourceConstants.ReadDouble(141544)));
         PolylineVertexAtIndexAdder.AddVertex(border, ResourceConstants.ReadInt32(141552), new Point2d(Point2dCoordinateReader.GetX(ref cursor), Point2dXYAccessor.GetY(ref cursor)), ResourceConstants.ReadDouble(141556), ResourceConstants.ReadDouble(141564), ResourceConstants.ReadDouble(141572));
         PolylineClosureLinetypeSetter.SetClosed(border, ResourceConstants.ReadInt32(141580) != 0);
         EntityLayerSetter.SetLayer(border, borderLayer);
         EntityColorIndexSetter.SetColorIndex(border, ResourceConstants.ReadInt32(141584));
         EntityMatrixTransformer.Transform(border, DisplacementMatrixFactory.Displacement(Point3dSubtractor.Subtract(basePoint, OriginMappingAndClockFactory.Origin())));
         EntityListAdder.AddEntity(entities, border);
         // With drawLabelTable set, a table outline and two lines are drawn, and the bottom
         // station numbers appear solely in the else branch.
         if (drawLabelTable)
         {
            // The table outline spans tableWidth plus a stored extra horizontally. Both its
            // vertical moves are stored values, so its height does not change with tableHeight.
            var tableBorder = EmptyPolylineFactory.CreatePolyline();
            Point2dAssigner.Assign(ref cursor, ResourceConstants.ReadDouble(141588), ResourceConstants.ReadDouble(141596));
            PolylineVertexAtIndexAdder.AddVertex(tableBorder, ResourceConstants.ReadInt32(141604), new Point2d(Point2dCoordinateReader.GetX(ref cursor), Point2dXYAccessor.GetY(ref cursor)), ResourceConstants.ReadDouble(141608), ResourceConstants.ReadDouble(141616), ResourceConstants.ReadDouble(141624));
            cursor = Point2dVectorAdder.Translate(cursor, new Vector2d(tableWidth + ResourceConstants.ReadDouble(141632), ResourceConstants.ReadDouble(141640)));
            PolylineVertexAtIndexAdder.AddVertex(tableBorder, ResourceConstants.ReadInt32(141648), new Point2d(Point2dCoordinateReader.GetX(ref cursor), Point2dXYAccessor.GetY(ref cursor)), ResourceConstants.ReadDouble(141652), ResourceConstants.ReadDouble(141660), ResourceConstants.ReadDouble(141668));
            cursor = Point2dVectorAdder.Translate(cursor, new Vector2d(ResourceConstants.ReadDouble(141676), ResourceConstants.ReadDouble(141684)));
            PolylineVertexAtIndexAdder.AddVertex(tableBorder, ResourceConstants.ReadInt32(141692), new Point2d(Point2dCoordinateReader.GetX(ref cursor), Point2dXYAccessor.GetY(ref cursor)), ResourceConstants.ReadDouble(141696), ResourceConstants.ReadDouble(141704), ResourceConstants.ReadDouble(141712));
            cursor = Point2dVectorAdder.Translate(cursor, new Vector2d(-tableWidth - ResourceConstants.ReadDouble(141720), ResourceConstants.ReadDouble(141728)));
            PolylineVertexAtIndexAdder.AddVertex(tableBorder, ResourceConstants.ReadInt32(141736), new Point2d(Point2dCoordinateReader.GetX(ref cursor), Point2dXYAccessor.GetY(ref cursor)), ResourceConstants.ReadDouble(141740), ResourceConstants.ReadDouble(141748), ResourceConstants.ReadDouble(141756));
            PolylineClosureLinetypeSetter.SetClosed(tableBorder, ResourceConstants.ReadInt32(141764) != 0);
            EntityLayerSetter.SetLayer(tableBorder, borderLayer);
            EntityColorIndexSetter.SetColorIndex(tableBorder, ResourceConstants.ReadInt32(141768));
            EntityMatrixTransformer.Transform(tableBorder, DisplacementMatrixFactory.Displacement(Point3dSubtractor.Subtract(basePoint, OriginMappingAndClockFactory.Origin())));
            EntityListAdder.AddEntity(entities, tableBorder);
            // Both ends of the first table line are stored values, independent of the section's
            // extent.
            var tableLine = EmptyLineFactory.CreateLine();
            Point2dAssigner.Assign(ref cursor, ResourceConstants.ReadDouble(141772), ResourceConstants.ReadDouble(141780));
            LineStartPointSetter.SetStartPoint(tableLine, new Point3d(Point2dCoordinateReader.GetX(ref cursor), Point2dXYAccessor.GetY(ref cursor), ResourceConstants.ReadDouble(141788)));
            cursor = Point2dVectorAdder.Translate(cursor, new Vector2d(ResourceConstants.ReadDouble(141796), ResourceConstants.ReadDouble(141804)));
            LineEndPointSetter.SetEndPoint(tableLine, new Point3d(Point2dCoordinateReader.GetX(ref cursor), Point2dXYAccessor.GetY(ref cursor), ResourceConstants.ReadDouble(141812)));
            EntityLayerSetter.SetLayer(tableLine, tableLayer);
            EntityColorIndexSetter.SetColorIndex(tableLine, ResourceConstants.ReadInt32(141820));
            EntityMatrixTransformer.Transform(tableLine, DisplacementMatrixFactory.Displacement(Point3dSubtractor.Subtract(basePoint, OriginMappingAndClockFactory.Origin())));
            EntityListAdder.AddEntity(entities, tableLine);
            // The second table line runs tableWidth plus a stored extra from a stored start, so
            // its length follows the table width.
            tableLine = EmptyLineFactory.CreateLine();
            Point2dAssigner.Assign(ref cursor, ResourceConstants.ReadDouble(141824), ResourceConstants.ReadDouble(141832));
            LineStartPointSetter.SetStartPoint(tableLine, new Point3d(Point2dCoordinateReader.GetX(ref cursor), Point2dXYAccessor.GetY(ref cursor), ResourceConstants.ReadDouble(141840)));
            cursor = Point2dVectorAdder.Translate(cursor, new Vector2d(tableWidth + ResourceConstants.ReadDouble(141848), ResourceConstants.ReadDouble(141856)));
            LineEndPointSetter.SetEndPoint(tableLine, new Point3d(Point2dCoordinateReader.GetX(ref cursor), Point2dXYAccessor.GetY(ref cursor), ResourceConstants.ReadDouble(141864)));
            EntityLayerSetter.SetLayer(tableLine, tableLayer);
            EntityColorIndexSetter.SetColorIndex(tableLine, ResourceConstants.ReadInt32(141872));
            EntityMatrixTransformer.Transform(tableLine, DisplacementMatrixFactory.Displacement(Point3dSubtractor.Subtract(basePoint, OriginMappingAndClockFactory.Origin())));
            EntityListAdder.AddEntity(entities, tableLine);
         }
         else
         {
            // Station numbers reuse the grid's start rule: a stored whole value when startOffset
            // is below a stored threshold, otherwise startOffset truncated. They then step by
            // gridInterval against the rounded-up endOffset.
            var firstStation = startOffset < ResourceConstants.ReadDouble(141876) ? ResourceConstants.ReadInt32(141884) : (int)startOffset;
            var station = firstStation;
            for (; (station > (int)Math.Ceiling(endOffset) ? 1 : 0) == ResourceConstants.ReadInt32(141952); station += gridInterval)
            {
               Point2dAssigner.Assign(ref lineStart, station - startOffset, ResourceConstants.ReadDouble(141888));
               // Stations whose remainder against a stored multiple of gridInterval equals a
               // stored value get one offset, size and justification; the rest get another. C#'s %
               // keeps the sign of the dividend, so a negative station such as -15 with divisor 10
               // gives -5, not 5.
               if (station % (ResourceConstants.ReadInt32(141904) * gridInterval) == ResourceConstants.ReadInt32(141908))
               {
                  EntityListAdder.AddEntity(entities, DrawingTextFactory.CreateText(nslLayer, basePoint, lineStart, ResourceConstants.ReadDouble(141912), ResourceConstants.ReadDouble(141920), IntegerTextFormatter.Format(ref station, StringTable.ReadInternedString(24620)), (AttachmentPoint)ResourceConstants.ReadInt32(141928), gridStyleId));
               }
               else
               {
                  EntityListAdder.AddEntity(entities, DrawingTextFactory.CreateText(nslLayer, basePoint, lineStart, ResourceConstants.ReadDouble(141932), ResourceConstants.ReadDouble(141940), IntegerTextFormatter.Format(ref station, StringTable.ReadInternedString(24620)), (AttachmentPoint)ResourceConstants.ReadInt32(141948), gridStyleId));
               }
            }
            if (startOffset < ResourceConstants.ReadDouble(141956))
            {
               // The leftward station pass starts from its own stored value rather than one
               // interval below firstStation. It counts down by gridInterval while comparing with
               // startOffset rounded down matches a stored flag.
               var leftStation = ResourceConstants.ReadInt32(141964);
               for (; (leftStation < (int)Math.Floor(startOffset) ? 1 : 0) == ResourceConstants.ReadInt32(142032); leftStation -= gridInterval)
               {
                  Point2dAssigner.Assign(ref lineStart, leftStation - startOffset, ResourceConstants.ReadDouble(141968));
                  if (leftStation % (ResourceConstants.ReadInt32(141984) * gridInterval) == ResourceConstants.ReadInt32(141988))
                  {
                     EntityListAdder.AddEntity(entities, DrawingTextFactory.CreateText(nslLayer, basePoint, lineStart, ResourceConstants.ReadDouble(141992), ResourceConstants.ReadDouble(142000), IntegerTextFormatter.Format(ref leftStation, StringTable.ReadInternedString(24620)), (AttachmentPoint)ResourceConstants.ReadInt32(142008), gridStyleId));
                  }
                  else
                  {
                     EntityListAdder.AddEntity(entities, DrawingTextFactory.CreateText(nslLayer, basePoint, lineStart, ResourceConstants.ReadDouble(142012), ResourceConstants.ReadDouble(142020), IntegerTextFormatter.Format(ref leftStation, StringTable.ReadInternedString(24620)), (AttachmentPoint)ResourceConstants.ReadInt32(142028), gridStyleId));
                  }
               }
            }
         }
         // The title's X is the width parameter divided by a stored divisor and its Y a stored
         // amount above tableHeight. The title therefore follows width while the frame follows
         // tableWidth, and the two are not tied together.
         Point2dAssigner.Assign(ref cursor, width / ResourceConstants.ReadDouble(142044), tableHeight + ResourceConstants.ReadDouble(142052));
         var title = CrossSectionNameReader.GetTitle(section);
         EntityListAdder.AddEntity(entities, GridLabelFactory.Create(titleLayer, basePoint, cursor, ResourceConstants.ReadDouble(142060), ResourceConstants.ReadDouble(142068), title, titleStyleId));
         // When this test passes, two texts are placed a stored amount above tableHeight: one at
         // the zero-offset X, -startOffset, and one at that X plus a stored shift.
         if (minOffset <= ResourceConstants.ReadDouble(142076) ? (!(maxOffset >= ResourceConstants.ReadDouble(142084)) ? 1 : 0) == ResourceConstants.ReadInt32(142092) : ResourceConstants.ReadInt32(142096) != 0)
         {
            Point2dAssigner.Assign(ref cursor, -SectionBaseReader.GetStartOffset(section), tableHeight + ResourceConstants.ReadDouble(142100));
            EntityListAdder.AddEntity(entities, DrawingTextFactory.CreateText(titleLayer, basePoint, cursor, ResourceConstants.ReadDouble(142108), ResourceConstants.ReadDouble(142116), StringTable.ReadInternedString(161549), (AttachmentPoint)ResourceConstants.ReadInt32(142124), titleStyleId));
            Point2dAssigner.Assign(ref cursor, -SectionBaseReader.GetStartOffset(section) + ResourceConstants.ReadDouble(142128), tableHeight + ResourceConstants.ReadDouble(142136));
            EntityListAdder.AddEntity(entities, DrawingTextFactory.CreateText(titleLayer, basePoint, cursor, ResourceConstants.ReadDouble(142144), ResourceConstants.ReadDouble(142152), StringTable.ReadInternedString(161552), (AttachmentPoint)ResourceConstants.ReadInt32(142160), titleStyleId));
         }
         if (drawLabelTable)
         {
            // The two label-table headings take all their positions from stored values,
            // independent of the section.
            Point2dAssigner.Assign(ref cursor, ResourceConstants.ReadDouble(142196), ResourceConstants.ReadDouble(142204));
            EntityListAdder.AddEntity(entities, DrawingTextFactory.CreateText(nslLayer, basePoint, cursor, ResourceConstants.ReadDouble(142212), ResourceConstants.ReadDouble(142220), StringTable.ReadInternedString(29205), (AttachmentPoint)ResourceConstants.ReadInt32(142228), titleStyleId));
            Point2dAssigner.Assign(ref cursor, ResourceConstants.ReadDouble(142232), ResourceConstants.ReadDouble(142240));
            EntityListAdder.AddEntity(entities, DrawingTextFactory.CreateText(nslLayer, basePoint, cursor, ResourceConstants.ReadDouble(142248), ResourceConstants.ReadDouble(142256), StringTable.ReadInternedString(161555), (AttachmentPoint)ResourceConstants.ReadInt32(142264), titleStyleId));
            // One end text goes at a stored X above the table when minOffset passes a stored-bound
            // test. Another goes at tableWidth less a stored amount when maxOffset exceeds a
            // stored bound. Each is decided on its own, so either, both or neither may appear.
            Point2dAssigner.Assign(ref cursor, ResourceConstants.ReadDouble(142300), tableHeight + ResourceConstants.ReadDouble(142308));
            if ((!(minOffset <= ResourceConstants.ReadDouble(142316)) ? 1 : 0) == ResourceConstants.ReadInt32(142324)) EntityListAdder.AddEntity(entities, DrawingTextFactory.CreateText(nslLayer, basePoint, cursor, ResourceConstants.ReadDouble(142328), ResourceConstants.ReadDouble(142336), StringTable.ReadInternedString(161568), (AttachmentPoint)ResourceConstants.ReadInt32(142344), titleStyleId));
            Point2dAssigner.Assign(ref cursor, tableWidth - ResourceConstants.ReadDouble(142348), tableHeight + ResourceConstants.ReadDouble(142356));
            if (maxOffset > ResourceConstants.ReadDouble(142364)) EntityListAdder.AddEntity(entities, DrawingTextFactory.CreateText(nslLayer, basePoint, cursor, ResourceConstants.ReadDouble(142372), ResourceConstants.ReadDouble(142380), StringTable.ReadInternedString(161575), (AttachmentPoint)ResourceConstants.ReadInt32(142388), titleStyleId));
            // Each label pair adds two rows, elevation then offset, each a text plus a tick at the
            // pair's offset on X. labelSize is shared by every pair text.
            var labelSize = ResourceConstants.ReadDouble(142392);
            var pairs = LabelPairEnumeratorGetter.GetEnumerator(section.LabelPairs);
            try
            {
               while (LabelPairEnumeratorAdvancer.MoveNext(ref pairs))
               {
                  var pair = LabelPairEnumeratorReader.GetCurrent(ref pairs);
                  var pairPoint = new Point2d();
                  Point2dAssigner.Assign(ref pairPoint, LabelPairRdGetter.GetOffset(pair), ResourceConstants.ReadDouble(142400));
                  // Text positions are shifted into local coordinates by adding -startOffset to
                  // the point. The ticks below instead keep the unshifted point and receive
                  // -startOffset as part of their displacement vector.
                  var textPosition = Point2dVectorAdder.Translate(pairPoint, new Vector2d(-SectionBaseReader.GetStartOffset(section), ResourceConstants.ReadDouble(142408)));
                  // The elevation is rounded to a stored number of digits before formatting.
                  // Justification switches when the pair's offset exactly equals a stored value,
                  // and being a double equality, an offset that only nearly matches takes the
                  // other justification.
                  number = Math.Round(LabelPairElevationGetter.GetValue(pair), ResourceConstants.ReadInt32(142424));
                  var pairText = DrawingTextFactory.CreateText(nslLayer, basePoint, textPosition, ResourceConstants.ReadDouble(142416), labelSize, DoubleToTextFormatter.Format(ref number, StringTable.ReadInternedString(89560)), (AttachmentPoint)(LabelPairRdGetter.GetOffset(pair) == ResourceConstants.ReadDouble(142428) ? ResourceConstants.ReadInt32(142440) : ResourceConstants.ReadInt32(142436)), gridStyleId);
                  EntityListAdder.AddEntity(entities, pairText);
                  var pairTick = EmptyLineFactory.CreateLine();
                  cursor = Point2dTranslator.Translate(pairPoint, new Vector2d(ResourceConstants.ReadDouble(142444), ResourceConstants.ReadDouble(142452)));
                  LineStartPointSetter.SetStartPoint(pairTick, new Point3d(Point2dCoordinateReader.GetX(ref cursor), Point2dXYAccessor.GetY(ref cursor), ResourceConstants.ReadDouble(142460)));
                  cursor = Point2dVectorAdder.Translate(cursor, new Vector2d(ResourceConstants.ReadDouble(142468), ResourceConstants.ReadDouble(142476)));
                  LineEndPointSetter.SetEndPoint(pairTick, new Point3d(Point2dCoordinateReader.GetX(ref cursor), Point2dXYAccessor.GetY(ref cursor), ResourceConstants.ReadDouble(142484)));
                  EntityLayerSetter.SetLayer(pairTick, tableLayer);
                  EntityColorIndexSetter.SetColorIndex(pairTick, ResourceConstants.ReadInt32(142492));
                  // The displacement is the base-point vector plus (-startOffset, stored, stored),
                  // so a single transform moves the tick from the pair's raw offset into local
                  // position and on to the base point.
                  EntityMatrixTransformer.Transform(pairTick, DisplacementMatrixFactory.Displacement(VectorSumCalculator.Add(Point3dSubtractor.Subtract(basePoint, OriginMappingAndClockFactory.Origin()), new Vector3d(-SectionBaseReader.GetStartOffset(section), ResourceConstants.ReadDouble(142496), ResourceConstants.ReadDouble(142504)))));
                  EntityListAdder.AddEntity(entities, pairTick);
                  Point2dAssigner.Assign(ref pairPoint, LabelPairRdGetter.GetOffset(pair), ResourceConstants.ReadDouble(142512));
                  textPosition = Point2dVectorAdder.Translate(pairPoint, new Vector2d(-SectionBaseReader.GetStartOffset(section), ResourceConstants.ReadDouble(142520)));
                  // The second row shows the offset itself, rounded to a stored number of digits
                  // and formatted with a different format string from the elevation row.
                  number = Math.Round(LabelPairRdGetter.GetOffset(pair), ResourceConstants.ReadInt32(142536));
                  pairText = DrawingTextFactory.CreateText(nslLayer, basePoint, textPosition, ResourceConstants.ReadDouble(142528), labelSize, DoubleToTextFormatter.Format(ref number, StringTable.ReadInternedString(29420)), (AttachmentPoint)(LabelPairRdGetter.GetOffset(pair) == ResourceConstants.ReadDouble(142540) ? ResourceConstants.ReadInt32(142552) : ResourceConstants.ReadInt32(142548)), gridStyleId);
                  EntityListAdder.AddEntity(entities, pairText);
                  pairTick = EmptyLineFactory.CreateLine();
                  cursor = Point2dTranslator.Translate(pairPoint, new Vector2d(ResourceConstants.ReadDouble(142556), ResourceConstants.ReadDouble(142564)));
                  LineStartPointSetter.SetStartPoint(pairTick, new Point3d(Point2dCoordinateReader.GetX(ref cursor), Point2dXYAccessor.GetY(ref cursor), ResourceConstants.ReadDouble(142572)));
                  cursor = Point2dVectorAdder.Translate(cursor, new Vector2d(ResourceConstants.ReadDouble(142580), ResourceConstants.ReadDouble(142588)));
                  LineEndPointSetter.SetEndPoint(pairTick, new Point3d(Point2dCoordinateReader.GetX(ref cursor), Point2dXYAccessor.GetY(ref cursor), ResourceConstants.ReadDouble(142596)));
                  EntityLayerSetter.SetLayer(pairTick, tableLayer);
                  EntityColorIndexSetter.SetColorIndex(pairTick, ResourceConstants.ReadInt32(142604));
                  EntityMatrixTransformer.Transform(pairTick, DisplacementMatrixFactory.Displacement(VectorSumCalculator.Add(Point3dSubtractor.Subtract(basePoint, OriginMappingAndClockFactory.Origin()), new Vector3d(-SectionBaseReader.GetStartOffset(section), ResourceConstants.ReadDouble(142608), ResourceConstants.ReadDouble(142616)))));
                  EntityListAdder.AddEntity(entities, pairTick);
               }
            }
            finally
            {
               // The pair enumerator is disposed in finally, as the point enumerator is, so an
               // exception inside the loop still releases it.
               pairs.Dispose();
            }
         }
         // The profile, built and given its xdata near the top, is appended as the last entity of
         // the returned list.
         EntityListAdder.AddEntity(entities, profile);
         return entities;
      }
   }
}
