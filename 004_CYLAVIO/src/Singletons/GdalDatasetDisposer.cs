namespace Singletons
{
    internal static class GdalDatasetDisposer
    {
        internal static void Call(OSGeo.GDAL.Dataset dataset) => dataset.Dispose();
    }
}
