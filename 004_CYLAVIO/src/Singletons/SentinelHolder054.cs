using System.Diagnostics;

namespace Singletons
{
    internal static class SentinelHolder054
    {
        internal static string GetArguments(ProcessStartInfo info) => info.Arguments;
        internal static string GetText(ProcessStartInfo info) => info.Arguments;
    }
}
