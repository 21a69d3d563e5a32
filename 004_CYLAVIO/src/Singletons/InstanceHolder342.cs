using System.Collections.Generic;

namespace Singletons
{
    internal static class InstanceHolder342
    {
        internal static IEnumerator<T> GetEnumerator<T>(IEnumerable<T> items) => items.GetEnumerator();
    }
}
