using System.Collections.Generic;

namespace Singletons
{
    internal static class Ingot3
    {
        internal static TValue GetValue<TKey, TValue>(ref KeyValuePair<TKey, TValue> pair) => pair.Value;
    }
}
