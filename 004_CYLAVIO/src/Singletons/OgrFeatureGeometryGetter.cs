using OSGeo.OGR;

namespace Singletons
{
    internal static class OgrFeatureGeometryGetter
    {
        internal static Geometry GetGeometryRef(Feature feature) => feature.GetGeometryRef();
    }
}
