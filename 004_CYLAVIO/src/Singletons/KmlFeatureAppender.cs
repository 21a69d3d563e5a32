namespace Singletons
{
    internal static class KmlFeatureAppender
    {
        internal static void AddFeature(SharpKml.Dom.Container container, SharpKml.Dom.Feature feature) => container.AddFeature(feature);
    }
}
