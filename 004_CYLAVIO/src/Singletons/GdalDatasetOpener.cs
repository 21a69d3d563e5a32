using OSGeo.GDAL;

namespace Singletons
{
    internal static class GdalDatasetOpener
    {
        internal static Dataset Invoke(string path, Access access) => Gdal.Open(path, access);
    }
}
