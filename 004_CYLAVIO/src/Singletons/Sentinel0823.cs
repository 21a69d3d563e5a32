using System.Collections.Generic;

namespace Singletons
{
    internal static class Sentinel0823
    {
        internal static bool Contains<T>(List<T> list, T item) => list.Contains(item);
    }
}
