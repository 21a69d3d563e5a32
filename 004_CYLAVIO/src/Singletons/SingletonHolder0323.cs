namespace Singletons
{
    internal static class SingletonHolder0323
    {
        internal static void DisposeLayer(OSGeo.OGR.Layer layer) => layer.Dispose();
    }
}
