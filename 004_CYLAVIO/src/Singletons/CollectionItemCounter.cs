using System.Collections.Generic;

namespace Singletons
{
    internal static class CollectionItemCounter
    {
        internal static int GetCount<T>(ICollection<T> items) => items.Count;
    }
}
