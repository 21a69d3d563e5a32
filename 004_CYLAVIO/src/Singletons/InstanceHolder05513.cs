using OSGeo.GDAL;

namespace Singletons
{
    internal static class InstanceHolder05513
    {
        internal static Dataset Invoke(string path, Access access) => Gdal.Open(path, access);
    }
}
