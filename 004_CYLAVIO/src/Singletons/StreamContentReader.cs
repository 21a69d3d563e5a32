using System.IO;

namespace Singletons
{
    internal static class StreamContentReader
    {
        internal static string Call(StreamReader reader) => reader.ReadToEnd();
        internal static string ReadToEnd(StreamReader reader) => reader.ReadToEnd();
    }
}
