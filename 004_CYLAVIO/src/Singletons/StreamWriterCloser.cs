using System.IO;

namespace Singletons
{
    internal static class StreamWriterCloser
    {
        internal static void Close(StreamWriter writer) => writer.Close();
    }
}
