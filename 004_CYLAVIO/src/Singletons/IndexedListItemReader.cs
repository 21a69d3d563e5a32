using System.Collections.Generic;

namespace Singletons
{
    internal static class IndexedListItemReader
    {
        internal static T GetItem<T>(IList<T> items, int index) => items[index];
        internal static T Invoke<T>(IList<T> items, int index) => items[index];
    }
}
