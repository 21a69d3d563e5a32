using NetTopologySuite.Geometries;

namespace Singletons
{
    internal static class NtsGeometryFactoryCreator
    {
        internal static GeometryFactory CreateFactory() => new GeometryFactory();
    }
}
