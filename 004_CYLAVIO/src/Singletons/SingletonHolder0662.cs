using System.Collections.Generic;

namespace Singletons
{
    internal static class SingletonHolder0662
    {
        internal static void Add<T>(List<T> list, T item) => list.Add(item);
    }
}
