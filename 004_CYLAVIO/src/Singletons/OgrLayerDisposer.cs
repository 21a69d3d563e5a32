namespace Singletons
{
    internal static class OgrLayerDisposer
    {
        internal static void DisposeLayer(OSGeo.OGR.Layer layer) => layer.Dispose();
    }
}
