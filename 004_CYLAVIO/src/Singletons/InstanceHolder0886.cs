using System.Collections.Generic;

namespace Singletons
{
    internal static class InstanceHolder0886
    {
        internal static TValue GetValue<TKey, TValue>(ref KeyValuePair<TKey, TValue> pair) => pair.Value;
    }
}
