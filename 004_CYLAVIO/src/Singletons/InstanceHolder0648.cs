using System.Net.Http;
using System.Net.Http.Headers;

namespace Singletons
{
    internal static class InstanceHolder0648
    {
        internal static HttpRequestHeaders GetRequestHeaders(HttpClient client) => client.DefaultRequestHeaders;
    }
}
