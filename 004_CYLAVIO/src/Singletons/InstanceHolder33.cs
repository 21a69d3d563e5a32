using CYLAVIO.Helpers;

namespace Singletons
{
    internal static class InstanceHolder33
    {
        internal static bool IsFileLocked(string path) => FileLockHelper.IsFileLocked(path);
    }
}
