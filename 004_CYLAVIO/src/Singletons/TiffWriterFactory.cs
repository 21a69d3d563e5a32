using System.Collections.Generic;
using CYLAVIO.Models.Raster;

namespace Singletons
{
    internal static class TiffWriterFactory
    {
        internal static TiffWriter Create(List<TiffPoint> points, string filePath, double noDataValue, double spacing) => new TiffWriter(points, filePath, noDataValue, spacing);
    }
}
