using System.Collections.Generic;

namespace Singletons
{
    internal static class Linden2
    {
        internal static List<NetTopologySuite.Triangulate.ConstraintVertex> CreateList() => new List<NetTopologySuite.Triangulate.ConstraintVertex>();
    }
}
