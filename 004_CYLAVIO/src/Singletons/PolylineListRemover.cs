using System.Collections.Generic;

namespace Singletons
{
    internal static class PolylineListRemover
    {
        internal static void Remove<T>(List<T> list, T item) => list.Remove(item);
        internal static void RemoveItem<T>(List<T> list, T item) => list.Remove(item);
    }
}
