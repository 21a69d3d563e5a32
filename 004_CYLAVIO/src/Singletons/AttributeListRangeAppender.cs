using System.Collections.Generic;

namespace Singletons
{
    internal static class AttributeListRangeAppender
    {
        internal static void AddRange<T>(List<T> list, IEnumerable<T> items) => list.AddRange(items);
    }
}
