using System.IO;

namespace Singletons
{
    internal static class MemoryStreamFlusher
    {
        internal static void Flush(MemoryStream stream) => stream.Flush();
    }
}
