using System.IO;

namespace Singletons
{
    internal static class StreamByteReader
    {
        internal static int ReadByte(Stream stream) => stream.ReadByte();
    }
}
