using System.Diagnostics;

namespace Singletons
{
    internal static class MarkerType038
    {
        internal static void Call(Process process, ProcessStartInfo startInfo) => process.StartInfo = startInfo;
        internal static void SetStartInfo(Process process, ProcessStartInfo startInfo) => process.StartInfo = startInfo;
    }
}
