using OSGeo.OGR;

namespace Singletons
{
    internal static class InstanceHolder1106
    {
        internal static int AddFeature(Layer layer, Feature feature) => layer.CreateFeature(feature);
    }
}
