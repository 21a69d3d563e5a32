using NetTopologySuite.Geometries;
using NetTopologySuite.Triangulate;

namespace Singletons
{
    internal static class DelaunayTriangleCollector
    {
        internal static GeometryCollection GetTriangles(ConformingDelaunayTriangulationBuilder builder, GeometryFactory factory) => builder.GetTriangles(factory);
    }
}
