namespace Singletons
{
    internal static class SingletonHolder0803
    {
        internal static void AddFeature(SharpKml.Dom.Container container, SharpKml.Dom.Feature feature) => container.AddFeature(feature);
    }
}
