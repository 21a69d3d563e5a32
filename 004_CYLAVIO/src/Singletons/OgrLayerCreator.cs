using OSGeo.OGR;
using OSGeo.OSR;

namespace Singletons
{
    internal static class OgrLayerCreator
    {
        internal static Layer CreateLayer(DataSource dataSource, string name, SpatialReference reference, wkbGeometryType geometryType, string[] options) => dataSource.CreateLayer(name, reference, geometryType, options);
    }
}
