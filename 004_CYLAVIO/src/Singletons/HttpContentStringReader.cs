namespace Singletons
{
    internal static class HttpContentStringReader
    {
        internal static System.Threading.Tasks.Task<string> ReadAsString(System.Net.Http.HttpContent content) => content.ReadAsStringAsync();
    }
}
