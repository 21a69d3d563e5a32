using System.IO;

namespace Singletons
{
    internal static class StreamTextWriter
    {
        internal static void Write(StreamWriter writer, string text) => writer.Write(text);
    }
}
