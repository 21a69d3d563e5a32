using System.Diagnostics;

namespace Singletons
{
    internal static class StdErrRedirectSetter
    {
        internal static void Call(ProcessStartInfo info, bool value) => info.RedirectStandardError = value;
        internal static void SetFlag(ProcessStartInfo info, bool value) => info.RedirectStandardError = value;
        internal static void SetRedirectStandardError(ProcessStartInfo info, bool value) => info.RedirectStandardError = value;
    }
}
