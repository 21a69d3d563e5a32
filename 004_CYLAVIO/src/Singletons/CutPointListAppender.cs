using System.Collections.Generic;

namespace Singletons
{
    internal static class CutPointListAppender
    {
        internal static void Add<T>(List<T> list, T item) => list.Add(item);
        internal static void AddPoint<T>(List<T> list, T item) => list.Add(item);
    }
}
