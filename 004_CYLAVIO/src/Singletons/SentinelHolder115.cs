using OSGeo.GDAL;

namespace Singletons
{
    internal static class SentinelHolder115
    {
        internal static int Call(Dataset dataset) => dataset.RasterYSize;
    }
}
