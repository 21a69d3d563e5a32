/*
 * Builds a two-scale chart from a list of SectionVolume items and hands every piece to
 * EntityBatchInserter as one scaled batch. The vertical axis maps an elevation read from each item
 * onto bounds derived from the ElevationOfFace extremes. The two horizontal scales are derived
 * from the SlopeOfFace and AspectOfFace maxima, each split into divisionCount steps. Frame,
 * curves, grid lines, labels and captions are gathered in one entity list near the chart origin,
 * and only text positions pass through the current UCS matrix. The insertion point and the ratio
 * of targetWidth to chartWidth are applied only at the end, so the chart's geometry never depends
 * on where or how large it is placed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.Runtime;
using Teigha.Colors;
using ImgCAD = LanlaZa.ApplicationServices;
using CYLAVIO.Settings;

namespace Singletons
{
	internal partial class CrossSectionDrawer
	{
		/// <summary>
		/// Reads the volumes several times with LINQ Min and Max, so an empty list throws
		/// InvalidOperationException before anything is built, and a null list throws
		/// ArgumentNullException. No entity is handed to the drawing until the final call, so an
		/// exception part way through leaves the drawing unchanged by this method.
		/// </summary>
		public static void DrawSectionChart(List<SectionVolume> volumes, Point3d location, double targetWidth)
		{
			// The UCS matrix comes from the editor of the current document and is used only to map
			// text positions, not the frame, curves or lines.
			Matrix3d ucs = CurrentUcsMatrixGetter.c1a8c568b5b03345b26cc839fbae76844(SingletonHolder1052.GetEditor(SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication())));
			// Every entity built below is appended to this one list in drawing order and inserted
			// together at the end.
			List<Entity> entities = EntityListFactory.CreateEntityList();
			// chartHeight and chartWidth are the chart's size in local units; targetWidth later
			// rescales the whole result relative to chartWidth.
			double chartHeight = ResourceConstants.ReadDouble(132248);
			double chartWidth = ResourceConstants.ReadDouble(132256);
			double elevationStep = ResourceConstants.ReadDouble(132264);
			// The lower and upper elevation bounds both come from the elevation selector. Both
			// then feed the same vertical scale, so changing either selector
			// moves the whole elevation axis.
			double minElevation = volumes.Min(new Func<SectionVolume, double>(Selectors.Instance.ElevationOfFace));
			double maxElevation = volumes.Max(new Func<SectionVolume, double>(Selectors.Instance.ElevationOfFace));
			// Both bounds are derived from the raw extremes and elevationStep. Every later y value
			// and elevation label is measured from bottomElevation, so the frame spans exactly
			// topElevation minus bottomElevation.
			double topElevation = SingletonHolder0869.cb2603c5fecef6b8f9effeb25ba4bab3c(maxElevation, elevationStep);
			double bottomElevation = SingletonHolder565.cb2603c5fecef6b8f9effeb25ba4bab3c(minElevation, elevationStep);
			// Elevation units per drawing unit. For example, top 120, bottom 100 and chartHeight
			// 50 give 0.4, so an elevation of 110 lands at y = 10 / 0.4 = 25. If both bounds are
			// equal this is 0, and the divisions below yield infinities or NaN rather than
			// throwing.
			double verticalScale = (topElevation - bottomElevation) / chartHeight;
			// Drawing-unit gap between bottomElevation and the lowest data elevation. Each point
			// adds its own distance above minElevation to it, so the plotted y equals (value minus
			// bottomElevation) divided by verticalScale.
			double baseOffset = (minElevation - bottomElevation) / verticalScale;
			int divisionCount = ResourceConstants.ReadInt32(132288);
			double firstScale = ResourceConstants.ReadDouble(132292);
			double firstOffset = ResourceConstants.ReadDouble(132308);
			// The first horizontal range is taken from SlopeOfFace, while the plotted first value
			// comes from SectionVolumeAreaReader. Points fall inside the frame only while the
			// second stays within the range built from the first.
			double firstMax = volumes.Max(new Func<SectionVolume, double>(Selectors.Instance.SlopeOfFace));
			// If divisionCount is 0, this integer-to-double division gives infinity. If firstMax
			// is 0, the step is 0.
			double firstStep = firstMax / divisionCount;
			double firstRange = SingletonHolder0869.cb2603c5fecef6b8f9effeb25ba4bab3c(firstMax, firstStep);
			// firstScale cancels when a point is plotted: x = area × chartWidth / (firstRange −
			// firstOffset). With chartWidth 100, firstRange − firstOffset = 50 and area 25, x is
			// 50.
			double firstFactor = (firstRange - firstOffset) / firstScale / chartWidth;
			double secondScale = ResourceConstants.ReadDouble(132324);
			double secondOffset = ResourceConstants.ReadDouble(132332);
			// Second scale, built the same way from AspectOfFace and plotted from
			// SectionVolumeValueReader; its x reduces to value × chartWidth / (secondRange −
			// secondOffset).
			double secondMax = volumes.Max(new Func<SectionVolume, double>(Selectors.Instance.AspectOfFace));
			double secondStep = secondMax / divisionCount;
			double secondRange = SingletonHolder0869.cb2603c5fecef6b8f9effeb25ba4bab3c(secondMax, secondStep);
			double secondFactor = (secondRange - secondOffset) / secondScale / chartWidth;

			// The frame is a four-vertex polyline whose two right corners sit at x = chartWidth
			// and whose two upper corners sit at y = chartHeight; the remaining coordinates and
			// widths come from constants.
			Polyline frame = EmptyPolylineFactory.CreatePolyline();
			PolylineVertexAtIndexAdder.c1a8c568b5b03345b26cc839fbae76844(frame, ResourceConstants.ReadInt32(132340), new Point2d(ResourceConstants.ReadDouble(132344), ResourceConstants.ReadDouble(132352)), ResourceConstants.ReadDouble(132360), ResourceConstants.ReadDouble(132368), ResourceConstants.ReadDouble(132376));
			PolylineVertexAtIndexAdder.c1a8c568b5b03345b26cc839fbae76844(frame, ResourceConstants.ReadInt32(132384), new Point2d(chartWidth, ResourceConstants.ReadDouble(132388)), ResourceConstants.ReadDouble(132396), ResourceConstants.ReadDouble(132404), ResourceConstants.ReadDouble(132412));
			PolylineVertexAtIndexAdder.c1a8c568b5b03345b26cc839fbae76844(frame, ResourceConstants.ReadInt32(132420), new Point2d(chartWidth, chartHeight), ResourceConstants.ReadDouble(132424), ResourceConstants.ReadDouble(132432), ResourceConstants.ReadDouble(132440));
			PolylineVertexAtIndexAdder.c1a8c568b5b03345b26cc839fbae76844(frame, ResourceConstants.ReadInt32(132448), new Point2d(ResourceConstants.ReadDouble(132452), chartHeight), ResourceConstants.ReadDouble(132460), ResourceConstants.ReadDouble(132468), ResourceConstants.ReadDouble(132476));
			// Closure is set from a constant treated as a boolean: any non-zero value closes the
			// frame.
			PolylineClosureLinetypeSetter.SetClosed(frame, ResourceConstants.ReadInt32(132484) != 0);
			EntityColorIndexSetter.SetColorIndex(frame, ResourceConstants.ReadInt32(132488));
			EntityListAdder.AddEntity(entities, frame);

			// Two collections are filled in parallel, one point per volume and in list order, so
			// both curves connect the items in their given order and share the same y values.
			Point3dCollection firstPoints = Point3dCollectionFactory.Create();
			Point3dCollection secondPoints = Point3dCollectionFactory.Create();
			foreach (SectionVolume item in volumes)
			{
				// Algebraically this is (value − bottomElevation) / verticalScale. With bottom
				// 100, scale 0.4 and value 104, y is 10.
				double itemY = baseOffset + (CellValueGetter.c1a8c568b5b03345b26cc839fbae76844(item) - minElevation) / verticalScale;
				// The z coordinate is a constant, not derived from the item.
				Point3d firstPoint = new Point3d(SectionVolumeAreaReader.c1a8c568b5b03345b26cc839fbae76844(item) / firstScale / firstFactor, itemY, ResourceConstants.ReadDouble(132544));
				Point3dCollectionAppender.c1a8c568b5b03345b26cc839fbae76844(firstPoints, firstPoint);
				Point3d secondPoint = new Point3d(SectionVolumeValueReader.c1a8c568b5b03345b26cc839fbae76844(item) / secondScale / secondFactor, itemY, ResourceConstants.ReadDouble(132552));
				Point3dCollectionAppender.c1a8c568b5b03345b26cc839fbae76844(secondPoints, secondPoint);
			}

			// The first curve is moved by chartWidth in x and then transformed by a matrix built
			// from two points on the right frame edge. The order matters, because that second
			// matrix is defined relative to x = chartWidth, which the points reach only after the
			// shift.
			Polyline firstLine = PointsToPolylineConverter.cb2603c5fecef6b8f9effeb25ba4bab3c(firstPoints);
			EntityColorIndexSetter.SetColorIndex(firstLine, ResourceConstants.ReadInt32(132560));
			EntityMatrixTransformer.Transform(firstLine, DisplacementMatrixFactory.cb2603c5fecef6b8f9effeb25ba4bab3c(new Vector3d(chartWidth, ResourceConstants.ReadDouble(132564), ResourceConstants.ReadDouble(132572))));
			EntityMatrixTransformer.Transform(firstLine, Compass3.cb2603c5fecef6b8f9effeb25ba4bab3c(SingletonHolder0706.cb2603c5fecef6b8f9effeb25ba4bab3c(new Point3d(chartWidth, ResourceConstants.ReadDouble(132580), ResourceConstants.ReadDouble(132588)), new Point3d(chartWidth, chartHeight, ResourceConstants.ReadDouble(132596)))));
			EntityListAdder.AddEntity(entities, firstLine);
			// The second curve gets only a color and keeps the coordinates computed in the loop.
			Polyline secondLine = PointsToPolylineConverter.cb2603c5fecef6b8f9effeb25ba4bab3c(secondPoints);
			EntityColorIndexSetter.SetColorIndex(secondLine, ResourceConstants.ReadInt32(132604));
			EntityListAdder.AddEntity(entities, secondLine);

			// Start elevation offset for the two bottom labels, measured from bottomElevation in
			// elevation units.
			double elevation = ResourceConstants.ReadDouble(132608);
			Point3d position;
			double rounded;

			// Each label follows the same sequence: create, set text style, color and
			// justification, place, set text, then set height. Every later label repeats this
			// pattern.
			DBText bottomLeftText = DbTextFactory.Create2();
			DbTextStyleIdSetter.SetTextStyle(bottomLeftText, TextStyleIds.XSEC_TS_LineCountId);
			EntityColorIndexSetter.SetColorIndex(bottomLeftText, ResourceConstants.ReadInt32(132616));
			DbTextJustifySetter.c1a8c568b5b03345b26cc839fbae76844(bottomLeftText, (AttachmentPoint)ResourceConstants.ReadInt32(132620));
			// The label's y uses the same elevation / verticalScale mapping as the curves; the
			// point is then mapped through the UCS matrix before placement.
			position = new Point3d(ResourceConstants.ReadDouble(132624), elevation / verticalScale, ResourceConstants.ReadDouble(132632));
			DbTextPositionSetter.PlaceText(bottomLeftText, Point3dMatrixTransformer.cb2603c5fecef6b8f9effeb25ba4bab3c(ref position, ucs));
			// The label shows the absolute elevation, the offset plus bottomElevation, rounded to
			// a constant number of decimal places.
			rounded = DecimalPlacesRounder.cb2603c5fecef6b8f9effeb25ba4bab3c(elevation + bottomElevation, ResourceConstants.ReadInt32(132640));
			DbTextStringSetter.c1a8c568b5b03345b26cc839fbae76844(bottomLeftText, DoubleBoxer.Format(ref rounded));
			DbTextHeightColorSetter.c1a8c568b5b03345b26cc839fbae76844(bottomLeftText, ResourceConstants.ReadDouble(132644));
			EntityListAdder.AddEntity(entities, bottomLeftText);

			DBText bottomRightText = DbTextFactory.Create2();
			DbTextStyleIdSetter.SetTextStyle(bottomRightText, TextStyleIds.XSEC_TS_LineCountId);
			EntityColorIndexSetter.SetColorIndex(bottomRightText, ResourceConstants.ReadInt32(132652));
			DbTextJustifySetter.c1a8c568b5b03345b26cc839fbae76844(bottomRightText, (AttachmentPoint)ResourceConstants.ReadInt32(132656));
			// The right-side label mirrors the left one, offset from x = chartWidth by a constant.
			position = new Point3d(chartWidth + ResourceConstants.ReadDouble(132660), elevation / verticalScale, ResourceConstants.ReadDouble(132668));
			DbTextPositionSetter.PlaceText(bottomRightText, Point3dMatrixTransformer.cb2603c5fecef6b8f9effeb25ba4bab3c(ref position, ucs));
			rounded = DecimalPlacesRounder.cb2603c5fecef6b8f9effeb25ba4bab3c(elevation + bottomElevation, ResourceConstants.ReadInt32(132676));
			DbTextStringSetter.c1a8c568b5b03345b26cc839fbae76844(bottomRightText, DoubleBoxer.Format(ref rounded));
			DbTextHeightColorSetter.c1a8c568b5b03345b26cc839fbae76844(bottomRightText, ResourceConstants.ReadDouble(132680));
			EntityListAdder.AddEntity(entities, bottomRightText);

			// Setting elevation to the full span puts the next labels at y = (top − bottom) /
			// verticalScale, which is exactly chartHeight, and makes them read topElevation.
			elevation = topElevation - bottomElevation;
			DBText topLeftText = DbTextFactory.Create2();
			DbTextStyleIdSetter.SetTextStyle(topLeftText, TextStyleIds.XSEC_TS_LineCountId);
			EntityColorIndexSetter.SetColorIndex(topLeftText, ResourceConstants.ReadInt32(132688));
			DbTextJustifySetter.c1a8c568b5b03345b26cc839fbae76844(topLeftText, (AttachmentPoint)ResourceConstants.ReadInt32(132692));
			position = new Point3d(ResourceConstants.ReadDouble(132696), elevation / verticalScale, ResourceConstants.ReadDouble(132704));
			DbTextPositionSetter.PlaceText(topLeftText, Point3dMatrixTransformer.cb2603c5fecef6b8f9effeb25ba4bab3c(ref position, ucs));
			rounded = DecimalPlacesRounder.cb2603c5fecef6b8f9effeb25ba4bab3c(elevation + bottomElevation, ResourceConstants.ReadInt32(132712));
			DbTextStringSetter.c1a8c568b5b03345b26cc839fbae76844(topLeftText, DoubleBoxer.Format(ref rounded));
			DbTextHeightColorSetter.c1a8c568b5b03345b26cc839fbae76844(topLeftText, ResourceConstants.ReadDouble(132716));
			EntityListAdder.AddEntity(entities, topLeftText);

			DBText topRightText = DbTextFactory.Create2();
			DbTextStyleIdSetter.SetTextStyle(topRightText, TextStyleIds.XSEC_TS_LineCountId);
			EntityColorIndexSetter.SetColorIndex(topRightText, ResourceConstants.ReadInt32(132724));
			DbTextJustifySetter.c1a8c568b5b03345b26cc839fbae76844(topRightText, (AttachmentPoint)ResourceConstants.ReadInt32(132728));
			// Top-right label, matching the top-left one at an offset from the right edge.
			position = new Point3d(chartWidth + ResourceConstants.ReadDouble(132732), elevation / verticalScale, ResourceConstants.ReadDouble(132740));
			DbTextPositionSetter.PlaceText(topRightText, Point3dMatrixTransformer.cb2603c5fecef6b8f9effeb25ba4bab3c(ref position, ucs));
			rounded = DecimalPlacesRounder.cb2603c5fecef6b8f9effeb25ba4bab3c(elevation + bottomElevation, ResourceConstants.ReadInt32(132748));
			DbTextStringSetter.c1a8c568b5b03345b26cc839fbae76844(topRightText, DoubleBoxer.Format(ref rounded));
			DbTextHeightColorSetter.c1a8c568b5b03345b26cc839fbae76844(topRightText, ResourceConstants.ReadDouble(132752));
			EntityListAdder.AddEntity(entities, topRightText);

			// Both axis titles use the same interned string and sit at chartHeight divided by a
			// constant, beside the right and left edges. Rotation is set after placement and text.
			DBText rightAxisTitle = DbTextFactory.Create2();
			DbTextStyleIdSetter.SetTextStyle(rightAxisTitle, TextStyleIds.XSEC_TS_LineCountId);
			EntityColorIndexSetter.SetColorIndex(rightAxisTitle, ResourceConstants.ReadInt32(132760));
			DbTextJustifySetter.c1a8c568b5b03345b26cc839fbae76844(rightAxisTitle, (AttachmentPoint)ResourceConstants.ReadInt32(132764));
			position = new Point3d(chartWidth + ResourceConstants.ReadDouble(132768), chartHeight / ResourceConstants.ReadDouble(132776), ResourceConstants.ReadDouble(132784));
			DbTextPositionSetter.PlaceText(rightAxisTitle, Point3dMatrixTransformer.cb2603c5fecef6b8f9effeb25ba4bab3c(ref position, ucs));
			DbTextStringSetter.c1a8c568b5b03345b26cc839fbae76844(rightAxisTitle, StringTable.ReadInternedString(29205));
			TextRotationSetter.c1a8c568b5b03345b26cc839fbae76844(rightAxisTitle, ResourceConstants.ReadDouble(132792));
			DbTextHeightColorSetter.c1a8c568b5b03345b26cc839fbae76844(rightAxisTitle, ResourceConstants.ReadDouble(132800));
			EntityListAdder.AddEntity(entities, rightAxisTitle);

			// Left axis title, built like the right one with its own offset, rotation and height
			// constants.
			DBText leftAxisTitle = DbTextFactory.Create2();
			DbTextStyleIdSetter.SetTextStyle(leftAxisTitle, TextStyleIds.XSEC_TS_LineCountId);
			EntityColorIndexSetter.SetColorIndex(leftAxisTitle, ResourceConstants.ReadInt32(132808));
			DbTextJustifySetter.c1a8c568b5b03345b26cc839fbae76844(leftAxisTitle, (AttachmentPoint)ResourceConstants.ReadInt32(132812));
			position = new Point3d(ResourceConstants.ReadDouble(132816), chartHeight / ResourceConstants.ReadDouble(132824), ResourceConstants.ReadDouble(132832));
			DbTextPositionSetter.PlaceText(leftAxisTitle, Point3dMatrixTransformer.cb2603c5fecef6b8f9effeb25ba4bab3c(ref position, ucs));
			DbTextStringSetter.c1a8c568b5b03345b26cc839fbae76844(leftAxisTitle, StringTable.ReadInternedString(29205));
			TextRotationSetter.c1a8c568b5b03345b26cc839fbae76844(leftAxisTitle, ResourceConstants.ReadDouble(132840));
			DbTextHeightColorSetter.c1a8c568b5b03345b26cc839fbae76844(leftAxisTitle, ResourceConstants.ReadDouble(132848));
			EntityListAdder.AddEntity(entities, leftAxisTitle);

			// The grid starts one step above the bottom and stops before the full span, so the
			// bottom and top levels get only the labels drawn above. With a span of 20 and a step
			// of 5, lines fall at 5, 10 and 15. A step of 0 never advances, and a negative step
			// never reaches the span.
			elevation = elevationStep;
			while (elevation < topElevation - bottomElevation)
			{
				Line gridLine = EmptyLineFactory.cb2603c5fecef6b8f9effeb25ba4bab3c();
				// Each grid line runs horizontally across the frame at the mapped elevation,
				// extended past x = chartWidth by a constant.
				LineStartPointSetter.c1a8c568b5b03345b26cc839fbae76844(gridLine, new Point3d(ResourceConstants.ReadDouble(132856), elevation / verticalScale, ResourceConstants.ReadDouble(132864)));
				LineEndPointSetter.c1a8c568b5b03345b26cc839fbae76844(gridLine, new Point3d(chartWidth + ResourceConstants.ReadDouble(132872), elevation / verticalScale, ResourceConstants.ReadDouble(132880)));
				EntityColorIndexSetter.SetColorIndex(gridLine, ResourceConstants.ReadInt32(132888));
				EntityListAdder.AddEntity(entities, gridLine);

				DBText leftLabel = DbTextFactory.Create2();
				DbTextStyleIdSetter.SetTextStyle(leftLabel, TextStyleIds.XSEC_TS_LineCountId);
				EntityColorIndexSetter.SetColorIndex(leftLabel, ResourceConstants.ReadInt32(132892));
				DbTextJustifySetter.c1a8c568b5b03345b26cc839fbae76844(leftLabel, (AttachmentPoint)ResourceConstants.ReadInt32(132896));
				position = new Point3d(ResourceConstants.ReadDouble(132900), elevation / verticalScale, ResourceConstants.ReadDouble(132908));
				DbTextPositionSetter.PlaceText(leftLabel, Point3dMatrixTransformer.cb2603c5fecef6b8f9effeb25ba4bab3c(ref position, ucs));
				// Labels repeat the absolute elevation at each grid level. Because elevation is
				// accumulated by repeated addition, floating-point drift can decide whether a
				// level very near the top is drawn.
				rounded = DecimalPlacesRounder.cb2603c5fecef6b8f9effeb25ba4bab3c(elevation + bottomElevation, ResourceConstants.ReadInt32(132916));
				DbTextStringSetter.c1a8c568b5b03345b26cc839fbae76844(leftLabel, DoubleBoxer.Format(ref rounded));
				DbTextHeightColorSetter.c1a8c568b5b03345b26cc839fbae76844(leftLabel, ResourceConstants.ReadDouble(132920));
				EntityListAdder.AddEntity(entities, leftLabel);

				DBText rightLabel = DbTextFactory.Create2();
				DbTextStyleIdSetter.SetTextStyle(rightLabel, TextStyleIds.XSEC_TS_LineCountId);
				EntityColorIndexSetter.SetColorIndex(rightLabel, ResourceConstants.ReadInt32(132928));
				DbTextJustifySetter.c1a8c568b5b03345b26cc839fbae76844(rightLabel, (AttachmentPoint)ResourceConstants.ReadInt32(132932));
				position = new Point3d(chartWidth + ResourceConstants.ReadDouble(132936), elevation / verticalScale, ResourceConstants.ReadDouble(132944));
				DbTextPositionSetter.PlaceText(rightLabel, Point3dMatrixTransformer.cb2603c5fecef6b8f9effeb25ba4bab3c(ref position, ucs));
				rounded = DecimalPlacesRounder.cb2603c5fecef6b8f9effeb25ba4bab3c(elevation + bottomElevation, ResourceConstants.ReadInt32(132952));
				DbTextStringSetter.c1a8c568b5b03345b26cc839fbae76844(rightLabel, DoubleBoxer.Format(ref rounded));
				DbTextHeightColorSetter.c1a8c568b5b03345b26cc839fbae76844(rightLabel, ResourceConstants.ReadDouble(132956));
				EntityListAdder.AddEntity(entities, rightLabel);

				// Advancing by the step is the loop's only exit condition progress.
				elevation += elevationStep;
			}

			// Default divisors and captions for both scales; the checks below swap them
			// independently when a maximum passes its threshold.
			double firstUnit = ResourceConstants.ReadDouble(132964);
			double secondUnit = ResourceConstants.ReadDouble(132972);
			string firstCaption = SlotHolder076.FormatValue(StringTable.ReadInternedString(160796));
			string secondCaption = SlotHolder076.FormatValue(StringTable.ReadInternedString(160817));
			// The switch is tested on the raw maximum, not on the computed range, and it changes
			// only what the tick labels and caption show, not where points are plotted.
			if (secondMax > ResourceConstants.ReadDouble(132980))
			{
				secondUnit = ResourceConstants.ReadDouble(132988);
				secondCaption = SlotHolder076.FormatValue(StringTable.ReadInternedString(160838));
			}
			// Same switch for the first scale, with its own threshold, unit and caption.
			if (firstMax > ResourceConstants.ReadDouble(132996))
			{
				firstUnit = ResourceConstants.ReadDouble(133004);
				firstCaption = SlotHolder076.FormatValue(StringTable.ReadInternedString(160859));
			}

			// The start and increment of the division counter are both constants; ticks stop
			// before divisionCount, so the last division is not labelled here.
			for (int division = ResourceConstants.ReadInt32(133012); division < divisionCount; division += ResourceConstants.ReadInt32(133124))
			{
				Line tickLine = EmptyLineFactory.cb2603c5fecef6b8f9effeb25ba4bab3c();
				// Tick lines are vertical, at x = division × chartWidth / divisionCount, running
				// past chartHeight by a constant.
				LineStartPointSetter.c1a8c568b5b03345b26cc839fbae76844(tickLine, new Point3d(division * (chartWidth / divisionCount), ResourceConstants.ReadDouble(133016), ResourceConstants.ReadDouble(133024)));
				LineEndPointSetter.c1a8c568b5b03345b26cc839fbae76844(tickLine, new Point3d(division * (chartWidth / divisionCount), chartHeight + ResourceConstants.ReadDouble(133032), ResourceConstants.ReadDouble(133040)));
				EntityColorIndexSetter.SetColorIndex(tickLine, ResourceConstants.ReadInt32(133048));
				EntityListAdder.AddEntity(entities, tickLine);

				DBText bottomTick = DbTextFactory.Create2();
				DbTextStyleIdSetter.SetTextStyle(bottomTick, TextStyleIds.XSEC_TS_LineCountId);
				EntityColorIndexSetter.SetColorIndex(bottomTick, ResourceConstants.ReadInt32(133052));
				DbTextJustifySetter.c1a8c568b5b03345b26cc839fbae76844(bottomTick, (AttachmentPoint)ResourceConstants.ReadInt32(133056));
				// The bottom tick label reads the second scale: secondRange / divisionCount ×
				// division, divided by the chosen unit. With divisionCount 4, chartWidth 100 and
				// division 1, it sits at x = 25 and shows a quarter of secondRange.
				position = new Point3d(division * (chartWidth / divisionCount), ResourceConstants.ReadDouble(133060), ResourceConstants.ReadDouble(133068));
				DbTextPositionSetter.PlaceText(bottomTick, Point3dMatrixTransformer.cb2603c5fecef6b8f9effeb25ba4bab3c(ref position, ucs));
				rounded = DecimalPlacesRounder.cb2603c5fecef6b8f9effeb25ba4bab3c(secondRange / divisionCount * division / secondUnit, ResourceConstants.ReadInt32(133076));
				DbTextStringSetter.c1a8c568b5b03345b26cc839fbae76844(bottomTick, DoubleBoxer.Format(ref rounded));
				DbTextHeightColorSetter.c1a8c568b5b03345b26cc839fbae76844(bottomTick, ResourceConstants.ReadDouble(133080));
				EntityListAdder.AddEntity(entities, bottomTick);

				DBText topTick = DbTextFactory.Create2();
				DbTextStyleIdSetter.SetTextStyle(topTick, TextStyleIds.XSEC_TS_LineCountId);
				EntityColorIndexSetter.SetColorIndex(topTick, ResourceConstants.ReadInt32(133088));
				DbTextJustifySetter.c1a8c568b5b03345b26cc839fbae76844(topTick, (AttachmentPoint)ResourceConstants.ReadInt32(133092));
				// The top labels are counted from the right edge. Division 1 in the example above
				// places this label at x = 75, showing a quarter of firstRange in firstUnit.
				position = new Point3d(chartWidth - division * (chartWidth / divisionCount), chartHeight + ResourceConstants.ReadDouble(133096), ResourceConstants.ReadDouble(133104));
				DbTextPositionSetter.PlaceText(topTick, Point3dMatrixTransformer.cb2603c5fecef6b8f9effeb25ba4bab3c(ref position, ucs));
				rounded = DecimalPlacesRounder.cb2603c5fecef6b8f9effeb25ba4bab3c(firstRange / divisionCount * division / firstUnit, ResourceConstants.ReadInt32(133112));
				DbTextStringSetter.c1a8c568b5b03345b26cc839fbae76844(topTick, DoubleBoxer.Format(ref rounded));
				DbTextHeightColorSetter.c1a8c568b5b03345b26cc839fbae76844(topTick, ResourceConstants.ReadDouble(133116));
				EntityListAdder.AddEntity(entities, topTick);
			}

			// The first caption sits above the frame at chartWidth divided by a constant. Its text
			// has been passed through FormatValue and then FormatMessage.
			DBText firstCaptionText = DbTextFactory.Create2();
			DbTextStyleIdSetter.SetTextStyle(firstCaptionText, TextStyleIds.XSEC_TS_LineCountId);
			EntityColorIndexSetter.SetColorIndex(firstCaptionText, ResourceConstants.ReadInt32(133128));
			DbTextJustifySetter.c1a8c568b5b03345b26cc839fbae76844(firstCaptionText, (AttachmentPoint)ResourceConstants.ReadInt32(133132));
			position = new Point3d(chartWidth / ResourceConstants.ReadDouble(133136), chartHeight + ResourceConstants.ReadDouble(133144), ResourceConstants.ReadDouble(133152));
			DbTextPositionSetter.PlaceText(firstCaptionText, Point3dMatrixTransformer.cb2603c5fecef6b8f9effeb25ba4bab3c(ref position, ucs));
			DbTextStringSetter.c1a8c568b5b03345b26cc839fbae76844(firstCaptionText, SingletonHolder06815.FormatMessage(firstCaption));
			DbTextHeightColorSetter.c1a8c568b5b03345b26cc839fbae76844(firstCaptionText, ResourceConstants.ReadDouble(133160));
			EntityListAdder.AddEntity(entities, firstCaptionText);

			DBText secondCaptionText = DbTextFactory.Create2();
			DbTextStyleIdSetter.SetTextStyle(secondCaptionText, TextStyleIds.XSEC_TS_LineCountId);
			EntityColorIndexSetter.SetColorIndex(secondCaptionText, ResourceConstants.ReadInt32(133168));
			DbTextJustifySetter.c1a8c568b5b03345b26cc839fbae76844(secondCaptionText, (AttachmentPoint)ResourceConstants.ReadInt32(133172));
			// The second caption uses a constant y rather than one derived from chartHeight.
			position = new Point3d(chartWidth / ResourceConstants.ReadDouble(133176), ResourceConstants.ReadDouble(133184), ResourceConstants.ReadDouble(133192));
			DbTextPositionSetter.PlaceText(secondCaptionText, Point3dMatrixTransformer.cb2603c5fecef6b8f9effeb25ba4bab3c(ref position, ucs));
			DbTextStringSetter.c1a8c568b5b03345b26cc839fbae76844(secondCaptionText, SingletonHolder06815.FormatMessage(secondCaption));
			DbTextHeightColorSetter.c1a8c568b5b03345b26cc839fbae76844(secondCaptionText, ResourceConstants.ReadDouble(133200));
			EntityListAdder.AddEntity(entities, secondCaptionText);

			// Uniform scale for the whole batch: for example, chartWidth 100 and targetWidth 50
			// give 0.5.
			double blockScale = targetWidth / chartWidth;
			// The document is looked up again here rather than reused from the UCS lookup; both
			// come through the same application holder.
			ImgCAD.Document document = SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication());
			// location and blockScale are applied here, once, to every collected entity; none of
			// the geometry above uses location.
			EntityBatchInserter.cb2603c5fecef6b8f9effeb25ba4bab3c(document, entities, location, blockScale);
		}
	}
}
