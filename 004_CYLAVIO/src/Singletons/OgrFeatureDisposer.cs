namespace Singletons
{
    internal static class OgrFeatureDisposer
    {
        internal static void DisposeFeature(OSGeo.OGR.Feature feature) => feature.Dispose();
    }
}
