using System.Collections.Generic;

namespace Singletons
{
    internal static class SlotHolder061
    {
        internal static int GetCount<T>(List<T> items) => items.Count;
    }
}
