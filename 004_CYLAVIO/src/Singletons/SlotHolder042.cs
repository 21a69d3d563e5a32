using System.Diagnostics;

namespace Singletons
{
    internal static class SlotHolder042
    {
        internal static bool Call(Process process) => process.Start();
        internal static bool Start(Process process) => process.Start();
    }
}
