using System.Collections.Generic;
using NetTopologySuite.Triangulate;

namespace Singletons
{
    internal static class ConstraintVertexListAdder
    {
        internal static void Add(List<ConstraintVertex> vertices, ConstraintVertex vertex) => vertices.Add(vertex);
    }
}
