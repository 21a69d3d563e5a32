using OSGeo.OGR;

namespace Singletons
{
    internal static class OgrFeatureGeometrySetter
    {
        internal static int SetGeometry(Feature feature, Geometry geometry) => feature.SetGeometry(geometry);
    }
}
