using System.Collections.Generic;

namespace Singletons
{
    internal static class TextLabelListAppender
    {
        internal static void Add<T>(List<T> list, T item) => list.Add(item);
        internal static void Invoke<T>(List<T> list, T item) => list.Add(item);
    }
}
