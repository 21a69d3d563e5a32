using CYLAVIO.Models;

namespace Singletons
{
    internal static class SingletonHolder12218
    {
        internal static void Apply(KeyValuePairModel model, string value) => model.Value = value;
    }
}
