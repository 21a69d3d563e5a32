using System.IO;

namespace Singletons
{
    internal static class MemoryStreamFactory
    {
        internal static MemoryStream Create(byte[] bytes) => new MemoryStream(bytes);
    }
}
