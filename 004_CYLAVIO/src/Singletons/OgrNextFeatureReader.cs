namespace Singletons
{
    internal static class OgrNextFeatureReader
    {
        internal static OSGeo.OGR.Feature GetNextFeature(OSGeo.OGR.Layer layer) => layer.GetNextFeature();
    }
}
