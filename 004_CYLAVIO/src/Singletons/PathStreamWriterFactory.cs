using System.IO;

namespace Singletons
{
    internal static class PathStreamWriterFactory
    {
        internal static StreamWriter CreateWriter(string path) => new StreamWriter(path);
    }
}
