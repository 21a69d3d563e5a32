using System.Collections.Generic;

namespace Singletons
{
    internal static class OsmTagGroupEnumeratorGetter
    {
        internal static IEnumerator<T> GetEnumerator<T>(IEnumerable<T> items) => items.GetEnumerator();
    }
}
