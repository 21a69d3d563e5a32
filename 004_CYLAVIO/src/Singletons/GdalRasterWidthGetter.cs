using OSGeo.GDAL;

namespace Singletons
{
    internal static class GdalRasterWidthGetter
    {
        internal static int Call(Dataset dataset) => dataset.RasterXSize;
    }
}
