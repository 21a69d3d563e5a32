/*
 * Turns a list of points into an ASCII grid file. The constructor stores the points, cell size,
 * no-data value and output path. WriteAsciiGrid sizes a grid from the points' bounding box and
 * puts each point's Z in its cell. It then writes a six-line header, followed by the rows with the
 * highest Y first.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace CYLAVIO.Models.Raster
{
    public class AsciiGridWriter
    {
        public AsciiGridWriter(List<TiffPoint> points, double cellSize, double nodataValue, string filePath)
        {
            this.points = points;
            this.cellSize = cellSize;
            this.nodataValue = nodataValue;
            this.filePath = filePath;
        }

        public List<TiffPoint> points { get; set; }

        public double cellSize { get; set; }

        public double nodataValue { get; set; }

        public string filePath { get; set; }

        public void WriteAsciiGrid()
        {
            // Min and Max throw on an empty list, so at least one point is required.
            double minX = this.points.Min(p => p.X), maxX = this.points.Max(p => p.X);
            double minY = this.points.Min(p => p.Y), maxY = this.points.Max(p => p.Y);

            // The extent is divided by the cell size, truncated, and one is added so the extreme
            // point gets a cell: minX 0, maxX 10, cellSize 2 give 5 + 1 = 6 columns.
            int nCols = (int)((maxX - minX) / this.cellSize) + 1;
            int nRows = (int)((maxY - minY) / this.cellSize) + 1;

            double originX = minX;
            double originY = minY;

            var grid = new double[nRows, nCols];
            for (int r = 0; r < nRows; r++)
                for (int c = 0; c < nCols; c++)
                    grid[r, c] = nodataValue;

            // Fill grid from points
            foreach (var p in this.points)
            {
                int col = (int)((p.X - originX) / this.cellSize);
                // Rows are flipped so row 0 holds the largest Y; a point at minY lands in row
                // nRows - 1.
                int row = nRows - 1 - (int)((p.Y - originY) / this.cellSize);

                if (col >= 0 && col < nCols && row >= 0 && row < nRows)
                {
                    // Points sharing a cell overwrite each other, so the last one in list order
                    // wins.
                    grid[row, col] = p.Z;
                }
            }

            // Write ASCII grid
            using (var sw = new StreamWriter(this.filePath))
            {
                sw.WriteLine($"ncols {nCols}");
                sw.WriteLine($"nrows {nRows}");
                sw.WriteLine($"xllcorner {originX.ToString(CultureInfo.InvariantCulture)}");
                sw.WriteLine($"yllcorner {originY.ToString(CultureInfo.InvariantCulture)}");
                sw.WriteLine($"cellsize {this.cellSize.ToString(CultureInfo.InvariantCulture)}");
                sw.WriteLine($"NODATA_value {this.nodataValue.ToString(CultureInfo.InvariantCulture)}");

                for (int r = 0; r < nRows; r++)
                {
                    for (int c = 0; c < nCols; c++)
                    {
                        // Values are written in the invariant culture's format and separated by
                        // single spaces with no trailing space.
                        sw.Write(grid[r, c].ToString(CultureInfo.InvariantCulture) + (c < nCols - 1 ? " " : ""));
                    }
                    sw.WriteLine();
                }
            }
        }
    }
}
