using OSGeo.OGR;

namespace Singletons
{
    internal static class OgrLayerDefnReader
    {
        internal static FeatureDefn GetLayerDefn(Layer layer) => layer.GetLayerDefn();
    }
}
