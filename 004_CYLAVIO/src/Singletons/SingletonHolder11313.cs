using System.Collections.Generic;

namespace Singletons
{
    internal static class SingletonHolder11313
    {
        internal static void AddItem<T>(List<T> list, T item) => list.Add(item);
    }
}
