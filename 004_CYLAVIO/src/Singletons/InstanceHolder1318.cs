using OSGeo.OGR;

namespace Singletons
{
    internal static class InstanceHolder1318
    {
        internal static Feature CreateFeature(FeatureDefn definition) => new Feature(definition);
    }
}
