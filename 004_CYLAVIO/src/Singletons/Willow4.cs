using OSGeo.GDAL;

namespace Singletons
{
    internal static class Willow4
    {
        internal static int Call(Dataset dataset) => dataset.RasterXSize;
    }
}
