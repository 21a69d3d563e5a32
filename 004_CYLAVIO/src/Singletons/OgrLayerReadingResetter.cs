namespace Singletons
{
    internal static class OgrLayerReadingResetter
    {
        internal static void ResetReading(OSGeo.OGR.Layer layer) => layer.ResetReading();
    }
}
