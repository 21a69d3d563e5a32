using System.Collections.Generic;

namespace Singletons
{
    internal static class StaticHolder0623
    {
        internal static void AddPoint<T>(List<T> list, T item) => list.Add(item);
    }
}
