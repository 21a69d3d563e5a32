namespace Singletons
{
    internal static class WatershedMarker
    {
        internal static void ResetReading(OSGeo.OGR.Layer layer) => layer.ResetReading();
    }
}
