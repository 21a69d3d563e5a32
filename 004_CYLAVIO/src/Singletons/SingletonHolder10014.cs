using CYLAVIO.Models.Raster;

namespace Singletons
{
    internal static class SingletonHolder10014
    {
        internal static void Write(TiffWriter writer, double resolution) => writer.WriteGeoTIFF(resolution);
    }
}
