using System.Net.Http.Headers;

namespace Singletons
{
    internal static class HttpHeaderAdder
    {
        internal static void AddHeader(HttpHeaders headers, string name, string value) => headers.Add(name, value);
    }
}
