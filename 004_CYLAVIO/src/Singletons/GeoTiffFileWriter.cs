using CYLAVIO.Models.Raster;

namespace Singletons
{
    internal static class GeoTiffFileWriter
    {
        internal static void Write(TiffWriter writer, double resolution) => writer.WriteGeoTIFF(resolution);
    }
}
