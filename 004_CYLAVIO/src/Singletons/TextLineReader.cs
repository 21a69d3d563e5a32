using System.IO;

namespace Singletons
{
    internal static class TextLineReader
    {
        internal static string ReadLine(TextReader reader) => reader.ReadLine();
    }
}
