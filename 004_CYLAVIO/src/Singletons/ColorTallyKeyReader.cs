using System.Collections.Generic;

namespace Singletons
{
    internal static class ColorTallyKeyReader
    {
        internal static TKey GetKey<TKey, TValue>(ref KeyValuePair<TKey, TValue> pair) => pair.Key;
    }
}
