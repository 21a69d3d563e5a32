using System.Net.Http;

namespace Singletons
{
    internal static class InstanceHolder1327
    {
        internal static HttpClient CreateClient() => new HttpClient();
        internal static HttpClient CreateHttpClient() => new HttpClient();
    }
}
