using System.Collections.Generic;

namespace Singletons
{
    internal static class ConstraintVertexListFactory
    {
        internal static List<NetTopologySuite.Triangulate.ConstraintVertex> CreateList() => new List<NetTopologySuite.Triangulate.ConstraintVertex>();
    }
}
