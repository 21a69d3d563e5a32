using System.Collections.Generic;
using NetTopologySuite.Triangulate.QuadEdge;

namespace Singletons
{
    internal static class VertexListAdder
    {
        internal static void Add(List<Vertex> vertices, Vertex vertex) => vertices.Add(vertex);
    }
}
