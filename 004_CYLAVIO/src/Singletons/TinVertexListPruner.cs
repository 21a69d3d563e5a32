using System.Collections.Generic;

namespace Singletons
{
    internal static class TinVertexListPruner
    {
        internal static int RemoveAll<T>(List<T> list, System.Predicate<T> match) => list.RemoveAll(match);
    }
}
