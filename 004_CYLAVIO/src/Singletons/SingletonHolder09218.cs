namespace Singletons
{
    internal static class SingletonHolder09218
    {
        internal static void DisposeFeature(OSGeo.OGR.Feature feature) => feature.Dispose();
    }
}
