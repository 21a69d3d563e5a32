using OSGeo.OGR;

namespace Singletons
{
    internal static class OgrFeatureFactory
    {
        internal static Feature CreateFeature(FeatureDefn definition) => new Feature(definition);
    }
}
