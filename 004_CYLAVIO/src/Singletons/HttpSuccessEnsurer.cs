using System.Net.Http;

namespace Singletons
{
    internal static class HttpSuccessEnsurer
    {
        internal static HttpResponseMessage EnsureSuccess(HttpResponseMessage response) => response.EnsureSuccessStatusCode();
    }
}
