namespace Singletons
{
    internal static class StateHolder99
    {
        internal static string GetDirectory(string path) => System.IO.Path.GetDirectoryName(path);
        internal static string GetDirectoryName(string path) => System.IO.Path.GetDirectoryName(path);
        internal static string Invoke(string path) => System.IO.Path.GetDirectoryName(path);
    }
}
