namespace Singletons
{
    internal static class SingletonHolder0219
    {
        internal static System.Threading.Tasks.Task<string> ReadAsString(System.Net.Http.HttpContent content) => content.ReadAsStringAsync();
    }
}
