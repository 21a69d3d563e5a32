using System.Collections.Generic;

namespace Singletons
{
    internal static class Sentinel393
    {
        internal static List<List<int>> CreateIndexLists() => new List<List<int>>();
    }
}
