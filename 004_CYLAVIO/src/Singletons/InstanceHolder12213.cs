using Newtonsoft.Json.Linq;

namespace Singletons
{
    internal static class InstanceHolder12213
    {
        internal static JToken GetItem(JToken token, string key) => token[key];
    }
}
