using NetTopologySuite.Geometries;
using NetTopologySuite.Triangulate.QuadEdge;

namespace Singletons
{
    internal static class QuadEdgeVertexFactory
    {
        internal static Vertex CreateVertex(Coordinate coordinate) => new Vertex(coordinate);
    }
}
