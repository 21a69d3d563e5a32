using System.IO;

namespace Singletons
{
    internal static class NimbusAnchor
    {
        internal static void WriteAllText(string path, string text) => File.WriteAllText(path, text);
    }
}
