using System.Collections.Generic;

namespace Singletons
{
    internal static class TriangleIndexListFactory
    {
        internal static List<int> CreateIndexList() => new List<int>();
    }
}
