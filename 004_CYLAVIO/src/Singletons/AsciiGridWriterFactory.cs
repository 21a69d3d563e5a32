using System.Collections.Generic;
using CYLAVIO.Models.Raster;

namespace Singletons
{
    internal static class AsciiGridWriterFactory
    {
        internal static AsciiGridWriter Create(List<TiffPoint> points, double cellSize, double noDataValue, string filePath) => new AsciiGridWriter(points, cellSize, noDataValue, filePath);
    }
}
