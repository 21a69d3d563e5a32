using System.Diagnostics;

namespace Singletons
{
    internal static class ProcessKiller
    {
        internal static void Kill(Process process) => process.Kill();
    }
}
