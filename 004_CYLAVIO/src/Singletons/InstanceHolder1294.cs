using Newtonsoft.Json.Linq;

namespace Singletons
{
    internal static class InstanceHolder1294
    {
        internal static JObject Parse(string json) => JObject.Parse(json);
    }
}
