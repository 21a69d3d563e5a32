using OSGeo.OGR;

namespace Singletons
{
    internal static class InstanceHolder026
    {
        internal static int SetGeometry(Feature feature, Geometry geometry) => feature.SetGeometry(geometry);
    }
}
