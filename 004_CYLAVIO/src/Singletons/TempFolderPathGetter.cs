using System.IO;

namespace Singletons
{
    internal static class TempFolderPathGetter
    {
        internal static string GetFolder() => Path.GetTempPath();
        internal static string GetTempPath() => Path.GetTempPath();
        internal static string Invoke() => Path.GetTempPath();
    }
}
