using System.Net.Http;
using System.Threading.Tasks;

namespace Singletons
{
    internal static class HttpStringDownloader
    {
        internal static Task<string> GetStringAsync(HttpClient client, string url) => client.GetStringAsync(url);
    }
}
