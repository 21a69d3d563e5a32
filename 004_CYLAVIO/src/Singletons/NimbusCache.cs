using System.IO;

namespace Singletons
{
    internal static class NimbusCache
    {
        internal static int ReadByte(Stream stream) => stream.ReadByte();
    }
}
