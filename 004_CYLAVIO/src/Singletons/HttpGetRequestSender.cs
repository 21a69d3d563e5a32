using System.Net.Http;
using System.Threading.Tasks;

namespace Singletons
{
    internal static class HttpGetRequestSender
    {
        internal static Task<HttpResponseMessage> SendGet(HttpClient client, string url) => client.GetAsync(url);
    }
}
