using CYLAVIO.Models;

namespace Singletons
{
    internal static class KeyValuePairKeySetter
    {
        internal static void Apply(KeyValuePairModel model, string key) => model.Key = key;
    }
}
