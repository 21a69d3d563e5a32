using System.Diagnostics;

namespace Singletons
{
    internal static class InstanceHolder32
    {
        internal static int Call(Process process) => process.ExitCode;
        internal static int GetExitCode(Process process) => process.ExitCode;
    }
}
