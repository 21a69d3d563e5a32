using OSGeo.OGR;

namespace Singletons
{
    internal static class InstanceHolder08114
    {
        internal static FeatureDefn GetLayerDefn(Layer layer) => layer.GetLayerDefn();
    }
}
