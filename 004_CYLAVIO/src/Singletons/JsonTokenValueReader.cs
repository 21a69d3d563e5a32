namespace Singletons
{
    internal static class JsonTokenValueReader
    {
        internal static object GetValue(Newtonsoft.Json.Linq.JToken token) => ((Newtonsoft.Json.Linq.JValue)token).Value;
    }
}
