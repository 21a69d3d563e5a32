using System.IO;

namespace Singletons
{
    internal static class StreamWriterFactory
    {
        internal static StreamWriter CreateWriter(Stream stream) => new StreamWriter(stream);
    }
}
