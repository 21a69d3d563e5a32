using Newtonsoft.Json.Linq;

namespace Singletons
{
    internal static class JObjectItemReader
    {
        internal static JToken GetItem(JObject json, string key) => json[key];
    }
}
