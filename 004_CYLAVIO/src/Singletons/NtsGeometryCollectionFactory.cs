using NetTopologySuite.Geometries;

namespace Singletons
{
    internal static class NtsGeometryCollectionFactory
    {
        internal static GeometryCollection CreateCollection(Geometry[] geometries) => new GeometryCollection(geometries);
    }
}
