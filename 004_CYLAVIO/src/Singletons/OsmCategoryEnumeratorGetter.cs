using System.Collections.Generic;

namespace Singletons
{
    internal static class OsmCategoryEnumeratorGetter
    {
        internal static IEnumerator<T> GetEnumerator<T>(IEnumerable<T> items) => items.GetEnumerator();
    }
}
