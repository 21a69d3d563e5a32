using System.IO;

namespace Singletons
{
    internal static class FileExistenceChecker
    {
        internal static bool Exists(string path) => File.Exists(path);
        internal static bool FileExists(string path) => File.Exists(path);
        internal static bool Invoke(string path) => File.Exists(path);
    }
}
