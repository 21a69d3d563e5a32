using System.Collections.Generic;
using NetTopologySuite.Triangulate.Tri;

namespace Singletons
{
    internal static class TriListFactory
    {
        internal static List<Tri> CreateList() => new List<Tri>();
    }
}
