using CYLAVIO.Models;

namespace Singletons
{
    internal static class SingletonHolder1185
    {
        internal static void Apply(KeyValuePairModel model, string key) => model.Key = key;
    }
}
