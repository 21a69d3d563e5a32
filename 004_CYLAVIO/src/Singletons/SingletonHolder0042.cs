using System.IO;

namespace Singletons
{
    internal static class SingletonHolder0042
    {
        internal static void WriteLine(StreamWriter writer, string line) => writer.WriteLine(line);
    }
}
