using System.Collections.Generic;

namespace Singletons
{
    internal static class KmlPolyListAdder
    {
        internal static void Add<T>(List<T> list, T item) => list.Add(item);
    }
}
