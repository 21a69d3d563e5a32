using System.Diagnostics;

namespace Singletons
{
    internal static class ProcessNoWindowSetter
    {
        internal static void Call(ProcessStartInfo info, bool createNoWindow) => info.CreateNoWindow = createNoWindow;
        internal static void SetCreateNoWindow(ProcessStartInfo info, bool createNoWindow) => info.CreateNoWindow = createNoWindow;
        internal static void SetFlag(ProcessStartInfo info, bool createNoWindow) => info.CreateNoWindow = createNoWindow;
    }
}
