using System.Net.Http;
using System.Net.Http.Headers;

namespace Singletons
{
    internal static class HttpRequestHeadersReader
    {
        internal static HttpRequestHeaders GetRequestHeaders(HttpClient client) => client.DefaultRequestHeaders;
    }
}
