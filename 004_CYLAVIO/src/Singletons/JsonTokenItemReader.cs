using Newtonsoft.Json.Linq;

namespace Singletons
{
    internal static class JsonTokenItemReader
    {
        internal static JToken GetItem(JToken token, string key) => token[key];
    }
}
