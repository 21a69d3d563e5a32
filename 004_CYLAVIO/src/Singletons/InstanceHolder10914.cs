using System.Diagnostics;

namespace Singletons
{
    internal static class InstanceHolder10914
    {
        internal static void Call(Process process) => process.WaitForExit();
        internal static void WaitForExit(Process process) => process.WaitForExit();
    }
}
