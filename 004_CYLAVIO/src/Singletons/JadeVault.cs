using System.Collections.Generic;
using NetTopologySuite.Triangulate;

namespace Singletons
{
    internal static class JadeVault
    {
        internal static List<Segment> CreateList() => new List<Segment>();
    }
}
