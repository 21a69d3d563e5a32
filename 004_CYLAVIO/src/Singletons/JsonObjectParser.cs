using Newtonsoft.Json.Linq;

namespace Singletons
{
    internal static class JsonObjectParser
    {
        internal static JObject Parse(string json) => JObject.Parse(json);
    }
}
