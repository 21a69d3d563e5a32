using System.IO;

namespace Singletons
{
    internal static class StreamByteWriter
    {
        internal static void WriteByte(Stream stream, byte value) => stream.WriteByte(value);
    }
}
