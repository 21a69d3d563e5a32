using System.Net.Http;
using System.Threading.Tasks;

namespace Singletons
{
    internal static class InstanceHolder0234
    {
        internal static Task<string> GetStringAsync(HttpClient client, string url) => client.GetStringAsync(url);
    }
}
