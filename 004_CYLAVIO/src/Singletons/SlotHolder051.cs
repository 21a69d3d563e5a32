using System.Collections.Generic;

namespace Singletons
{
    internal static class SlotHolder051
    {
        internal static IEnumerator<T> GetEnumerator<T>(IEnumerable<T> items) => items.GetEnumerator();
    }
}
