using System.Collections.Generic;

namespace Singletons
{
    internal static class Sentinel006
    {
        internal static List<int> CreateIndexList() => new List<int>();
    }
}
