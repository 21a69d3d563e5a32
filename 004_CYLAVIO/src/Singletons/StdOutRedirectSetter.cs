using System.Diagnostics;

namespace Singletons
{
    internal static class StdOutRedirectSetter
    {
        internal static void Call(ProcessStartInfo startInfo, bool redirect) => startInfo.RedirectStandardOutput = redirect;
        internal static void SetFlag(ProcessStartInfo startInfo, bool redirect) => startInfo.RedirectStandardOutput = redirect;
        internal static void SetRedirectStandardOutput(ProcessStartInfo startInfo, bool redirect) => startInfo.RedirectStandardOutput = redirect;
    }
}
