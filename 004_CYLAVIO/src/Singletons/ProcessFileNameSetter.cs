using System.Diagnostics;

namespace Singletons
{
    internal static class ProcessFileNameSetter
    {
        internal static void Call(ProcessStartInfo startInfo, string fileName) => startInfo.FileName = fileName;
        internal static void SetFileName(ProcessStartInfo startInfo, string fileName) => startInfo.FileName = fileName;
    }
}
