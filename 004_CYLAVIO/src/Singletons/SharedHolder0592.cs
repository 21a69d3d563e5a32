using NetTopologySuite.Geometries;

namespace Singletons
{
    internal static class SharedHolder0592
    {
        internal static GeometryCollection CreateCollection(Geometry[] geometries) => new GeometryCollection(geometries);
    }
}
