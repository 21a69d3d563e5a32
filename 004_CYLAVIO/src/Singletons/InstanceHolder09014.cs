using System.IO;

namespace Singletons
{
    internal static class InstanceHolder09014
    {
        internal static string ReadLine(TextReader reader) => reader.ReadLine();
    }
}
