using System.Diagnostics;

namespace Singletons
{
    internal static class ProcessArgumentsSetter
    {
        internal static void Call(ProcessStartInfo info, string arguments) => info.Arguments = arguments;
        internal static void SetArguments(ProcessStartInfo info, string arguments) => info.Arguments = arguments;
    }
}
