using OSGeo.OGR;

namespace Singletons
{
    internal static class StateHolder019
    {
        internal static Geometry GetGeometryRef(Feature feature) => feature.GetGeometryRef();
    }
}
