using System.Collections.Generic;

namespace Singletons
{
    internal static class SingletonHolder0315
    {
        internal static TValue GetItem<TKey, TValue>(Dictionary<TKey, TValue> dictionary, TKey key) => dictionary[key];
    }
}
