using System.IO;

namespace Singletons
{
    internal static class FileBaseNameExtractor
    {
        internal static string GetFileNameWithoutExtension(string path) => Path.GetFileNameWithoutExtension(path);
        internal static string Invoke(string path) => Path.GetFileNameWithoutExtension(path);
    }
}
