using System.Collections.Generic;

namespace Singletons
{
    internal static class SingletonHolder0107
    {
        internal static List<NetTopologySuite.Triangulate.QuadEdge.Vertex> CreateList() => new List<NetTopologySuite.Triangulate.QuadEdge.Vertex>();
    }
}
