using System.IO;

namespace Singletons
{
    internal static class StreamBytesWriter
    {
        internal static void Write(Stream stream, byte[] buffer, int offset, int count) => stream.Write(buffer, offset, count);
    }
}
