using System.Collections.Generic;

namespace Singletons
{
    internal static class StateHolder12
    {
        internal static void Add<T>(ICollection<T> items, T item) => items.Add(item);
    }
}
