using System.Collections.Generic;

namespace Singletons
{
    internal static class QuadEdgeVertexListFactory
    {
        internal static List<NetTopologySuite.Triangulate.QuadEdge.Vertex> CreateList() => new List<NetTopologySuite.Triangulate.QuadEdge.Vertex>();
    }
}
