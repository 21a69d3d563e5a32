using System.IO;

namespace Singletons
{
    internal static class TextLineReader
    {
        internal static string ReadLine(TextReader reader) => reader.ReadLine();
        internal static string c1a8c568b5b03345b26cc839fbae76844(TextReader reader) => reader.ReadLine();
    }
}
