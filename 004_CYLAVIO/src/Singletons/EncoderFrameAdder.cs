using System.Collections.Generic;

namespace Singletons
{
    internal static class EncoderFrameAdder
    {
        internal static void Add<T>(ICollection<T> items, T item) => items.Add(item);
    }
}
