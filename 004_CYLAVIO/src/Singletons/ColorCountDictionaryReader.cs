using System.Collections.Generic;

namespace Singletons
{
    internal static class ColorCountDictionaryReader
    {
        internal static TValue GetItem<TKey, TValue>(Dictionary<TKey, TValue> dictionary, TKey key) => dictionary[key];
    }
}
