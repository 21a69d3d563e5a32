using System.Diagnostics;

namespace Singletons
{
    internal static class ProcessExitWaiter
    {
        internal static void Call(Process process) => process.WaitForExit();
        internal static void WaitForExit(Process process) => process.WaitForExit();
    }
}
