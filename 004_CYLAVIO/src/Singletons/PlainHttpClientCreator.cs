using System.Net.Http;

namespace Singletons
{
    internal static class PlainHttpClientCreator
    {
        internal static HttpClient CreateClient() => new HttpClient();
        internal static HttpClient CreateHttpClient() => new HttpClient();
    }
}
