using System.IO;

namespace Singletons
{
    internal static class InstanceHolder0920
    {
        internal static void Write(StreamWriter writer, string text) => writer.Write(text);
    }
}
