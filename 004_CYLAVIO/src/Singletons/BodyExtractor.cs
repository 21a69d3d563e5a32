using System.Net.Http;

namespace Singletons
{
    internal static class BodyExtractor
    {
        internal static HttpContent GetContent(HttpResponseMessage response) => response.Content;
    }
}
