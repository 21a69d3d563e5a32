using System.Diagnostics;

namespace Singletons
{
    internal static class InstanceHolder0386
    {
        internal static void Call(ProcessStartInfo info, bool value) => info.RedirectStandardError = value;
        internal static void SetFlag(ProcessStartInfo info, bool value) => info.RedirectStandardError = value;
        internal static void SetRedirectStandardError(ProcessStartInfo info, bool value) => info.RedirectStandardError = value;
    }
}
