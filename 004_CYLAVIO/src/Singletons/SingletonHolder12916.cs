using System.Collections.Generic;

namespace Singletons
{
    internal static class SingletonHolder12916
    {
        internal static void Add<T>(List<T> list, T item) => list.Add(item);
    }
}
