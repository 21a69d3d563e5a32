namespace Singletons
{
    internal static class SingletonHolder0185
    {
        internal static OSGeo.OGR.Feature GetNextFeature(OSGeo.OGR.Layer layer) => layer.GetNextFeature();
    }
}
