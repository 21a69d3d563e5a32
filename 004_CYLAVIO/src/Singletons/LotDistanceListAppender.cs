using System.Collections.Generic;

namespace Singletons
{
    internal static class LotDistanceListAppender
    {
        internal static void AddItem<T>(List<T> list, T item) => list.Add(item);
    }
}
