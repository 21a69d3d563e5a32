using System.Diagnostics;

namespace Singletons
{
    internal static class ShellExecuteFlagSetter
    {
        internal static void Call(ProcessStartInfo info, bool value) => info.UseShellExecute = value;
        internal static void SetFlag(ProcessStartInfo info, bool value) => info.UseShellExecute = value;
        internal static void SetUseShellExecute(ProcessStartInfo info, bool value) => info.UseShellExecute = value;
    }
}
