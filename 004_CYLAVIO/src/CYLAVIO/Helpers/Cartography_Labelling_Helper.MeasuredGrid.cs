/*
 * Draws a measured coordinate grid into the given block table record inside the caller's
 * transaction. It builds the extents from the two view-model corners, then adds a border, an
 * optional outer box, optional grid lines, edge ticks, optional interior crosses and
 * easting/northing labels on all four sides. Every repeated element is placed at a multiple of its
 * spacing from the origin, so lines fall on round coordinates. Each entity is appended to the
 * record and registered with the transaction, so nothing persists unless the caller commits.
 */
using Teigha.DatabaseServices;
using Teigha.Geometry;
using CYLAVIO.ViewModels.Cartography_VMs;
using System;

namespace CYLAVIO.Helpers
{
    /// <summary>
    /// Helper to create a measured grid in a drawing.
    /// </summary>
    public partial class Cartography_Labelling_Helper
    {
        /// <summary>
        /// Both spacings must be positive, because every loop below advances only by adding
        /// spacingX or spacingY.
        /// </summary>
        public static void CreateMeasuredGrid(GridInputViewModel vm, BlockTableRecord btr, Transaction tr)
        {
            // The active document is used here only to reach its database; the target record and
            // the transaction come from the caller.
            var acDoc = LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
            var acDb = acDoc.Database;

            RefreshLabelLayers(0);

            BlockTable acBlkTbl = (BlockTable)tr.GetObject(acDb.BlockTableId, OpenMode.ForWrite);

            // Grid extents
            double minX = Math.Min(vm.BottomLeft.X, vm.TopRight.X);
            // Min/Max lets the corners be given in either order, e.g. BottomLeft (500,300) and
            // TopRight (100,100) still give minX 100, maxX 500, minY 100, maxY 300.
            double minY = Math.Min(vm.BottomLeft.Y, vm.TopRight.Y);
            double maxX = Math.Max(vm.BottomLeft.X, vm.TopRight.X);
            double maxY = Math.Max(vm.BottomLeft.Y, vm.TopRight.Y);
            // HorizontalLineIntervals sets the X step between vertical lines, ticks and easting
            // labels, and VerticalLineIntervals sets the Y step.
            double spacingX = vm.HorizontalLineIntervals;
            double spacingY = vm.VerticalLineIntervals;
            // Tick and cross sizes scale with the label font size, so a font size of 2.5 gives
            // 2.5-unit ticks.
            double tickLength = vm.LabelFontSize;
            double verticalTickLength = vm.LabelFontSize;

            // Label placement margins
            double labelMargin = 6 * vm.LabelFontSize;
            // With font size 2.5 the margin is 15 units; these bounds are used only for the
            // optional second box.
            double labelMinX = minX - labelMargin;
            double labelMaxX = maxX + labelMargin;
            double labelMinY = minY - labelMargin;
            double labelMaxY = maxY + labelMargin;

            // Snap boundaries to nearest grid intervals relative to (0,0)
            double snapStartX = Math.Ceiling(minX / spacingX) * spacingX;
            // Ceiling picks the first multiple at or above the minimum, e.g. minX 1234 with
            // spacing 100 gives 1300, and minX -250 gives -200.
            double snapStartY = Math.Ceiling(minY / spacingY) * spacingY;

            // Outer margin rectangle
            Polyline outerBoundary = Utilities.createPolyline(
                new Point3d(minX, minY, 0),
                new Point3d(maxX, maxY, 0)
            );
            outerBoundary.Layer = "Grid Border";
            // AppendEntity and AddNewlyCreatedDBObject are paired for every entity so the
            // transaction owns the new object.
            ObjectId outerBoundaryId = btr.AppendEntity(outerBoundary);
            tr.AddNewlyCreatedDBObject(outerBoundary, true);

            // Inner margin rectangle (optional)
            if (vm.IncludeInnerBorderBox)
            {
                // This box lies labelMargin outside the grid extents on all sides.
                Polyline innerBoundary = Utilities.createPolyline(
                    new Point3d(labelMinX, labelMinY, 0),
                    new Point3d(labelMaxX, labelMaxY, 0)
                );
                innerBoundary.Layer = "Grid Border";
                // The 0.5 constant width draws this box heavier than the zero-width border.
                innerBoundary.ConstantWidth = 0.5;
                ObjectId innerBoundaryId = btr.AppendEntity(innerBoundary);
                tr.AddNewlyCreatedDBObject(innerBoundary, true);
            }

            // Vertical and horizontal grid lines
            if (vm.IncludeGridLines)
            {
                // The 0.001 tolerance keeps a line at maxX despite accumulated rounding, e.g.
                // stepping 0.1 from 0 reaches 0.30000000000000004, which exceeds 0.3.
                for (double x = snapStartX; x <= maxX + 0.001; x += spacingX)
                {
                    Line vLine = new Line(new Point3d(x, minY, 0), new Point3d(x, maxY, 0));
                    vLine.Layer = "Grid Lines";
                    ObjectId vLineId = btr.AppendEntity(vLine);
                    tr.AddNewlyCreatedDBObject(vLine, true);
                }
                for (double y = snapStartY; y <= maxY + 0.001; y += spacingY)
                {
                    Line hLine = new Line(new Point3d(minX, y, 0), new Point3d(maxX, y, 0));
                    hLine.Layer = "Grid Lines";
                    ObjectId hLineId = btr.AppendEntity(hLine);
                    tr.AddNewlyCreatedDBObject(hLine, true);
                }
            }

            // Top/bottom marker lines
            for (double x = snapStartX; x <= maxX + 0.001; x += spacingX)
            {
                // Ticks point outward from the border, upward at the top and downward at the
                // bottom.
                Line topLine = new Line(new Point3d(x, maxY, 0), new Point3d(x, maxY + verticalTickLength, 0));
                topLine.Layer = "Grid Ticks";
                Line bottomLine = new Line(new Point3d(x, minY, 0), new Point3d(x, minY - verticalTickLength, 0));
                bottomLine.Layer = "Grid Ticks";
                ObjectId topLineId = btr.AppendEntity(topLine);
                tr.AddNewlyCreatedDBObject(topLine, true);

                ObjectId bottomLineId = btr.AppendEntity(bottomLine);
                tr.AddNewlyCreatedDBObject(bottomLine, true);
            }

            // Left/right marker lines
            for (double y = snapStartY; y <= maxY + 0.001; y += spacingY)
            {
                // Left ticks extend toward smaller X and right ticks toward larger X, each
                // tickLength long.
                Line leftLine = new Line(new Point3d(minX, y, 0), new Point3d(minX - tickLength, y, 0));
                leftLine.Layer = "Grid Ticks";
                Line rightLine = new Line(new Point3d(maxX, y, 0), new Point3d(maxX + tickLength, y, 0));
                rightLine.Layer = "Grid Ticks";
                ObjectId leftLineId = btr.AppendEntity(leftLine);
                tr.AddNewlyCreatedDBObject(leftLine, true);

                ObjectId rightLineId = btr.AppendEntity(rightLine);
                tr.AddNewlyCreatedDBObject(rightLine, true);
            }

            // Grid crosses (optional)
            if (vm.IncludeGridCrosses)
            {
                // The bound maxX - spacingX omits the last column and row, e.g. X from 100 to 500
                // with spacing 100 gives crosses at 100, 200, 300 and 400.
                for (double x = snapStartX; x <= maxX - spacingX + 0.001; x += spacingX)
                {
                    for (double y = snapStartY; y <= maxY - spacingY + 0.001; y += spacingY)
                    {
                        // Each arm reaches half the tick length either side of the intersection.
                        Line crossH = new Line(new Point3d(x - tickLength / 2, y, 0), new Point3d(x + tickLength / 2, y, 0));
                        crossH.Layer = "Grid Crosses";
                        Line crossV = new Line(new Point3d(x, y - verticalTickLength / 2, 0), new Point3d(x, y + verticalTickLength / 2, 0));
                        crossV.Layer = "Grid Crosses";
                        ObjectId crossHId = btr.AppendEntity(crossH);
                        tr.AddNewlyCreatedDBObject(crossH, true);
                        ObjectId crossVId = btr.AppendEntity(crossV);
                        tr.AddNewlyCreatedDBObject(crossV, true);
                    }
                }
            }

            // Top/bottom labels
            for (double x = snapStartX; x <= maxX + 0.001; x += spacingX)
            {
                // Math.Round needs LabelPrecisionDecimals between 0 and 15, and the number is
                // formatted with the current culture.
                string label = string.Format("{0}{1}{2}", vm.EastingPrefix, Math.Round(x, vm.LabelPrecisionDecimals), vm.EastingSuffix);
                // bottomText sits above the top edge, anchored at its bottom centre, and topText
                // sits below the bottom edge, anchored at its top centre; both are tick length
                // plus two font heights from the border.
                DBText bottomText = CreateLabelText(label, new Point3d(x, maxY + verticalTickLength + vm.LabelFontSize * 2, 0), 0, vm.LabelFontSize, AttachmentPoint.BottomCenter);
                DBText topText = CreateLabelText(label, new Point3d(x, minY - verticalTickLength - vm.LabelFontSize * 2, 0), 0, vm.LabelFontSize, AttachmentPoint.TopCenter);
                // The chained assignment gives both labels the same layer.
                topText.Layer = bottomText.Layer = "Grid Labels";
                ObjectId bottomTextId = btr.AppendEntity(bottomText);
                tr.AddNewlyCreatedDBObject(bottomText, true);
                ObjectId topTextId = btr.AppendEntity(topText);
                tr.AddNewlyCreatedDBObject(topText, true);

            }

            // Right/left labels
            for (double y = snapStartY; y <= maxY + 0.001; y += spacingY)
            {
                string label = string.Format("{0}{1}{2}", vm.NorthingPrefix, Math.Round(y, vm.LabelPrecisionDecimals), vm.NorthingSuffix);
                // The left label is anchored at its middle right and the right label at its middle
                // left, so each text extends away from the grid.
                DBText leftText = CreateLabelText(label, new Point3d(minX - tickLength - vm.LabelFontSize * 2, y, 0), 0, vm.LabelFontSize, AttachmentPoint.MiddleRight);
                DBText rightText = CreateLabelText(label, new Point3d(maxX + tickLength + vm.LabelFontSize * 2, y, 0), 0, vm.LabelFontSize, AttachmentPoint.MiddleLeft);
                leftText.Layer = rightText.Layer = "Grid Labels";
                ObjectId leftTextId = btr.AppendEntity(leftText);
                tr.AddNewlyCreatedDBObject(leftText, true);
                ObjectId rightTextId = btr.AppendEntity(rightText);
                tr.AddNewlyCreatedDBObject(rightText, true);
            }
        }
    }
}
