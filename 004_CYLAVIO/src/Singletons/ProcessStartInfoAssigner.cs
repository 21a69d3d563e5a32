using System.Diagnostics;

namespace Singletons
{
    internal static class ProcessStartInfoAssigner
    {
        internal static void Call(Process process, ProcessStartInfo startInfo) => process.StartInfo = startInfo;
        internal static void SetStartInfo(Process process, ProcessStartInfo startInfo) => process.StartInfo = startInfo;
    }
}
