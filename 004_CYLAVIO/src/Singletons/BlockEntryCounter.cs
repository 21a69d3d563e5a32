using System.Collections.Generic;

namespace Singletons
{
    internal static class BlockEntryCounter
    {
        internal static int GetCount<T>(List<T> list) => list.Count;
    }
}
