using System.Collections.Generic;

namespace Singletons
{
    internal static class LotCollectionAdder
    {
        internal static void Add<T>(ICollection<T> collection, T item) => collection.Add(item);
    }
}
