using System.Net.Http.Headers;

namespace Singletons
{
    internal static class StaticHolder1113
    {
        internal static void AddHeader(HttpHeaders headers, string name, string value) => headers.Add(name, value);
    }
}
