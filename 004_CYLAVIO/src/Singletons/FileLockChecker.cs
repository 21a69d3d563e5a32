using CYLAVIO.Helpers;

namespace Singletons
{
    internal static class FileLockChecker
    {
        internal static bool IsFileLocked(string path) => FileLockHelper.IsFileLocked(path);
    }
}
