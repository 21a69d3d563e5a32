using System.IO;

namespace Singletons
{
    internal static class StreamLineWriter
    {
        internal static void WriteLine(StreamWriter writer, string line) => writer.WriteLine(line);
    }
}
