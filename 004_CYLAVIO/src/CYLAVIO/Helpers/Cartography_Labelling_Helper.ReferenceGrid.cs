/*
 * Draws a labelled reference grid into a drawing from two picked corners and the column and row
 * counts held in the view model. The corners are normalised into a bounding box, and the cell
 * size, label band size and text height are all derived from it. The method then adds an outline
 * polyline, an optional wider boundary, optional interior grid lines, and a band of label cells
 * with centred text above the columns and to the left of the rows. Every entity is appended to the
 * caller's block table record and registered with the caller's transaction, so nothing persists
 * unless the caller commits that transaction.
 */
using System;
using LanlaZa.ApplicationServices;
using Singletons;
using Teigha.DatabaseServices;
using Teigha.Geometry;

using CYLAVIO.ViewModels.Cartography_VMs;

namespace CYLAVIO.Helpers
{
    public partial class Cartography_Labelling_Helper
    {
        public static void CreateReferenceGrid(
            GridInputViewModel vm, BlockTableRecord btr, Transaction tr)
        {
            // The active document is used only to reach its database. The new entities go into the
            // block table record that was passed in, not one looked up here.
            Document doc = Application
            .DocumentManager.MdiActiveDocument;
            Database db = doc.Database;

            // Runs before any entity is given a layer, so the label layers are refreshed before
            // the layer names below are assigned.
            RefreshLabelLayers(ResourceConstants.ReadInt32(78360));

            BlockTable bt = (BlockTable)tr.GetObject(
                db.BlockTableId, OpenMode.ForWrite);

            // Min and max let the corners be picked in any order. For example, corners (10,0) and
            // (0,20) give originX 0, maxX 10, originY 0 and maxY 20.
            double originX = Math.Min(vm.FirstCorner.X, vm.SecondCorner.X);
            double maxX = Math.Max(vm.FirstCorner.X, vm.SecondCorner.X);
            double originY = Math.Min(vm.FirstCorner.Y, vm.SecondCorner.Y);
            double maxY = Math.Max(vm.FirstCorner.Y, vm.SecondCorner.Y);

            int numCols = vm.NumColumns;
            int numRows = vm.NumRows;

            double gridWidth = maxX - originX;
            double gridHeight = maxY - originY;

            double deltaX = gridWidth / numCols;
            double deltaY = gridHeight / numRows;

            // Label sizes scale with the cell size. With a 10 by 20 box, 4 columns and 5 rows,
            // deltaX is 2.5 and deltaY is 4, so the band height is 0.8, the offset is 0.5 and the
            // text height is min(0.8, 0.5) × 1.2 = 0.6.
            double labelBandHeight = deltaY * 0.2;
            double labelOffset = deltaX * 0.2;
            double textHeight = Math.Min(
                labelBandHeight, labelOffset) * 1.2;

            // The boundary takes in the left label band and the top label band, plus a margin of
            // 0.3 × text height on every side. In the example the margin is 0.18, so x runs from
            // -0.68 to 10.18 and y from -0.18 to 20.98.
            double newOriginX = originX - labelOffset
                - textHeight * 0.3;
            double newMaxX = maxX + textHeight * 0.3;
            double newOriginY = originY
                - textHeight * 0.3;
            double newMaxY = maxY
                + labelBandHeight + textHeight * 0.3;

            var gridPolyline = CreatePolylineFromPoints(
                new Point3d(originX, originY, 0.0),
                new Point3d(maxX, maxY, 0.0));

            gridPolyline.Layer = StringTable.ReadInternedString(130417);
            ObjectId gridPolylineId = btr.AppendEntity(gridPolyline);
            tr.AddNewlyCreatedDBObject(gridPolyline, true);

            if (vm.UseRectangleBoundary)
            {
                Polyline rectBoundary = CreatePolylineFromPoints(
                    new Point3d(newOriginX, newOriginY, 0.0),
                    new Point3d(newMaxX, newMaxY, 0.0));
                rectBoundary.Layer = StringTable.ReadInternedString(130417);
                rectBoundary.ConstantWidth = 2;
                ObjectId rectBoundaryId = btr.AppendEntity(rectBoundary);
                tr.AddNewlyCreatedDBObject(rectBoundary, true);
            }

            if (vm.DrawGridLines)
            {
                // The loop starts at the origin edge and stops before maxX. The right edge comes
                // only from the outline polyline, and the same holds for the top edge in the row
                // loop.
                for (int i = 0; i < numCols; i += 1)
                {
                    double xLine = originX + i * deltaX;
                    var line = new Line(
                        new Point3d(xLine, originY, 0.0),
                        new Point3d(xLine, maxY, 0.0)
                    );
                    line.Layer = StringTable.ReadInternedString(130605);
                    Line gridLine = line as Line;
                    ObjectId gridLineId = btr.AppendEntity(gridLine);
                    tr.AddNewlyCreatedDBObject(gridLine, true);
                }

                for (int i = 0; i < numRows; i += 1)
                {
                    double yLine = originY + i * deltaY;
                    var line = new Line(
                        new Point3d(originX, yLine, 0.0),
                        new Point3d(maxX, yLine, 0.0)
                    );
                    line.Layer = StringTable.ReadInternedString(130605);
                    Line gridLine = line as Line;
                    btr.AppendEntity(gridLine);
                    tr.AddNewlyCreatedDBObject(gridLine, true);
                }
            }

            // Each column gets a closed cell of width deltaX sitting on the grid's top edge,
            // labelBandHeight tall, with its label centred in it.
            for (int i = 0; i < numCols; i += 1)
            {
                double x1 = originX + i * deltaX;
                double x2 = x1 + deltaX;

                var poly = new Polyline();

                poly.AddVertexAt(0, new Point2d(x1, maxY),
                    0, 0, 0);
                poly.AddVertexAt(1, new Point2d(x1,
                    (maxY + labelBandHeight)), 0, 0, 0);
                poly.AddVertexAt(2, new Point2d(x2,
                    (maxY + labelBandHeight)), 0, 0, 0);
                poly.AddVertexAt(3, new Point2d(x2, maxY),
                    0, 0, 0);

                poly.Closed = true;
                poly.Layer = StringTable.ReadInternedString(130642);
                ObjectId polyId = btr.AppendEntity(poly);
                tr.AddNewlyCreatedDBObject(poly, true);

                // Letters run upward from 'A' by column index, so the first column is 'A' and the
                // fourth is 'D'.
                char columnLetter = (char)('A' + i);

                string columnValue;
                // The two axes use opposite schemes: when this flag is set, columns get letters
                // and rows get numbers, and when it is clear, the reverse.
                if (vm.UseAlphabetEastLabels)
                {
                    columnValue = columnLetter.ToString();
                }
                else
                {
                    columnValue = (i + 1).ToString();
                }

                double textXVal = (x1 + x2) / 2;
                // Text sits at the band's middle, matching its middle-centre attachment.
                double textYVal = maxY + labelBandHeight / 2;

                DBText valueText = CreateLabelText(columnValue,
                    new Point3d(textXVal, textYVal, 0.0),
                    0.0, textHeight,
                    AttachmentPoint.MiddleCenter);
                valueText.Layer = StringTable.ReadInternedString(130679);
                ObjectId textId = btr.AppendEntity(valueText);
                tr.AddNewlyCreatedDBObject(valueText, true);
            }

            // Row cells are labelOffset wide and sit against the grid's left edge, one for each
            // deltaY step.
            for (int i = 0; i < numRows; i += 1)
            {
                double y1 = originY + i * deltaY;
                double y2 = y1 + deltaY;

                var poly = new Polyline();
                poly.AddVertexAt(0, new Point2d(originX - labelOffset, y1),
                    0, 0, 0);
                poly.AddVertexAt(1, new Point2d(originX, y1), 0, 0, 0);
                poly.AddVertexAt(2, new Point2d(originX, y2), 0, 0, 0);
                poly.AddVertexAt(3, new Point2d(originX - labelOffset, y2),
                    0, 0, 0);
                poly.Closed = true;
                poly.Layer = StringTable.ReadInternedString(130642);
                btr.AppendEntity(poly);
                tr.AddNewlyCreatedDBObject(poly, true);

                // Rows are counted from the top. With 5 rows, the bottom row (i = 0) gets
                // rowNumber 4, labelled 'E' or "5", and the top row gets 'A' or "1".
                int rowNumber = numRows - i - 1;
                char rowLetter = (char)('A' + rowNumber);

                string rowValue;
                if (!vm.UseAlphabetEastLabels)
                {
                    rowValue = rowLetter.ToString();
                }
                else
                {
                    rowValue = (rowNumber + 1).ToString();
                }

                // Half the offset puts the text at the horizontal middle of the row cell, matching
                // the middle-centre attachment.
                double textXVal = originX - labelOffset / 2;
                double textYVal = (y1 + y2) / 2;
                DBText valueText = CreateLabelText(rowValue,
                    new Point3d(textXVal, textYVal, 0.0),
                    0.0, textHeight,
                    AttachmentPoint.MiddleCenter);
                valueText.Layer = StringTable.ReadInternedString(130679);
                ObjectId textId = btr.AppendEntity(valueText);
                tr.AddNewlyCreatedDBObject(valueText, true);
            }
        }
    }
}
