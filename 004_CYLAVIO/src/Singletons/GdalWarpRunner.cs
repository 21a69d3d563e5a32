namespace Singletons
{
    internal static class GdalWarpRunner
    {
        internal static OSGeo.GDAL.Dataset Invoke(string destination, OSGeo.GDAL.Dataset[] sources, OSGeo.GDAL.GDALWarpAppOptions options, OSGeo.GDAL.Gdal.GDALProgressFuncDelegate callback, string callbackData) => OSGeo.GDAL.Gdal.Warp(destination, sources, options, callback, callbackData);
    }
}
