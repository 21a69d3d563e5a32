using System.Collections.Generic;

namespace Singletons
{
    internal static class NtsTriListAdder
    {
        internal static void Add(List<NetTopologySuite.Triangulate.Tri.Tri> tris, NetTopologySuite.Triangulate.Tri.Tri tri) => tris.Add(tri);
    }
}
