using System.Collections.Generic;

namespace Singletons
{
    internal static class LotCollectionAppender
    {
        internal static void Add<T>(ICollection<T> items, T item) => items.Add(item);
    }
}
