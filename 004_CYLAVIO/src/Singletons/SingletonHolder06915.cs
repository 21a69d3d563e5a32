namespace Singletons
{
    internal static class SingletonHolder06915
    {
        internal static OSGeo.GDAL.GDALWarpAppOptions Invoke(string[] options) => new OSGeo.GDAL.GDALWarpAppOptions(options);
    }
}
