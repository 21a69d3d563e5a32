using System.Collections.Generic;

namespace Singletons
{
    internal static class CollectionCounts
    {
        internal static int Call<T>(ICollection<T> items) => items.Count;
    }
}
