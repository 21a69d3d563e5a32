using System.IO;

namespace Singletons
{
    internal static class TextFileStreamReaderOpener
    {
        internal static StreamReader OpenReader(string path) => new StreamReader(path);
    }
}
