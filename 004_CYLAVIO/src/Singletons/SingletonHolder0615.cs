using System.IO;

namespace Singletons
{
    internal static class SingletonHolder0615
    {
        internal static void Flush(MemoryStream stream) => stream.Flush();
    }
}
