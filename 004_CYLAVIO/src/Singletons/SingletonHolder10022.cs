namespace Singletons
{
    internal static class SingletonHolder10022
    {
        internal static void Call(OSGeo.GDAL.Dataset dataset) => dataset.Dispose();
    }
}
