using System.Collections.Generic;

namespace Singletons
{
    internal static class LotEntryCounter
    {
        internal static int GetCount<T>(List<T> list) => list.Count;
    }
}
