namespace Singletons
{
    internal static class SentinelHolder111
    {
        internal static string GetExtension(string path) => System.IO.Path.GetExtension(path);
    }
}
