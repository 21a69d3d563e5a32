using System.Diagnostics;

namespace Singletons
{
    internal static class ProcessExitChecker
    {
        internal static bool HasExited(Process process) => process.HasExited;
    }
}
