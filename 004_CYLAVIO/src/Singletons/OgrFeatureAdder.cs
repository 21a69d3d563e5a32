using OSGeo.OGR;

namespace Singletons
{
    internal static class OgrFeatureAdder
    {
        internal static int AddFeature(Layer layer, Feature feature) => layer.CreateFeature(feature);
    }
}
