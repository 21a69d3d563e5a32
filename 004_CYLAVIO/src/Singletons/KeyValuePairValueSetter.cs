using CYLAVIO.Models;

namespace Singletons
{
    internal static class KeyValuePairValueSetter
    {
        internal static void Apply(KeyValuePairModel model, string value) => model.Value = value;
    }
}
