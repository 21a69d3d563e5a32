using System.Collections.Generic;

namespace Singletons
{
    internal static class DbPointListAppender
    {
        internal static void AddPoint<T>(List<T> list, T item) => list.Add(item);
    }
}
