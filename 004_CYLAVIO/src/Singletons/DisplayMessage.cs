using System.IO;

namespace Singletons
{
    internal static class DisplayMessage
    {
        /// <summary>The folder path ending in one directory separator.</summary>
        internal static string BackslashPath(string path) => path.TrimEnd('\\', '/') + Path.DirectorySeparatorChar;
    }
}
