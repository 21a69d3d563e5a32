using System.Collections.Generic;

namespace Singletons
{
    internal static class KeyValuePairValueReader
    {
        internal static TValue GetValue<TKey, TValue>(ref KeyValuePair<TKey, TValue> pair) => pair.Value;
    }
}
