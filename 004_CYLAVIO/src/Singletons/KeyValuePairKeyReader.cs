using System.Collections.Generic;

namespace Singletons
{
    internal static class KeyValuePairKeyReader
    {
        internal static TKey GetKey<TKey, TValue>(ref KeyValuePair<TKey, TValue> pair) => pair.Key;
    }
}
