using System.Collections.Generic;

namespace Singletons
{
    internal static class NestedIndexListFactory
    {
        internal static List<List<int>> CreateIndexLists() => new List<List<int>>();
    }
}
