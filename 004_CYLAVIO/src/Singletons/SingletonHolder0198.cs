using System.IO;

namespace Singletons
{
    internal static class SingletonHolder0198
    {
        internal static string CreateToken() => Path.GetTempPath();
        internal static string GetFolder() => Path.GetTempPath();
        internal static string GetTempPath() => Path.GetTempPath();
        internal static string Invoke() => Path.GetTempPath();
    }
}
