using System.IO;

namespace Singletons
{
    internal static class StreamReaderEndChecker
    {
        internal static bool IsEndOfStream(StreamReader reader) => reader.EndOfStream;
    }
}
