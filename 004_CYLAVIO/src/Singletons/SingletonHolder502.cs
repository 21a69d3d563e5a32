namespace Singletons
{
    internal static class SingletonHolder502
    {
        internal static object GetValue(Newtonsoft.Json.Linq.JToken token) => ((Newtonsoft.Json.Linq.JValue)token).Value;
    }
}
