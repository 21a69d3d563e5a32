using System.Net.Http;

namespace Singletons
{
    internal static class StaticHolder1083
    {
        internal static HttpResponseMessage EnsureSuccess(HttpResponseMessage response) => response.EnsureSuccessStatusCode();
    }
}
