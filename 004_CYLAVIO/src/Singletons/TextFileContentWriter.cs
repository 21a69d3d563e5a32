using System.IO;

namespace Singletons
{
    internal static class TextFileContentWriter
    {
        internal static void WriteAllText(string path, string text) => File.WriteAllText(path, text);
    }
}
