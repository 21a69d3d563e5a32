using OSGeo.GDAL;

namespace Singletons
{
    internal static class RasterRowCountReader
    {
        internal static int Call(Dataset dataset) => dataset.RasterYSize;
    }
}
