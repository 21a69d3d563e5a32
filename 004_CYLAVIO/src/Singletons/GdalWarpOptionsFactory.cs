namespace Singletons
{
    internal static class GdalWarpOptionsFactory
    {
        internal static OSGeo.GDAL.GDALWarpAppOptions Invoke(string[] options) => new OSGeo.GDAL.GDALWarpAppOptions(options);
    }
}
