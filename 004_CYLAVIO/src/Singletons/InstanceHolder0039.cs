using System.IO;

namespace Singletons
{
    internal static class InstanceHolder0039
    {
        internal static string Combine(string path1, string path2) => Path.Combine(path1, path2);
        internal static string CombinePath(string path1, string path2) => Path.Combine(path1, path2);
        internal static string Invoke(string path1, string path2) => Path.Combine(path1, path2);
    }
}
