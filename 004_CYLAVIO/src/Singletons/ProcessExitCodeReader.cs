using System.Diagnostics;

namespace Singletons
{
    internal static class ProcessExitCodeReader
    {
        internal static int Call(Process process) => process.ExitCode;
        internal static int GetExitCode(Process process) => process.ExitCode;
    }
}
