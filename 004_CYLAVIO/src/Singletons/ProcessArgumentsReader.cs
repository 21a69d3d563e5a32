using System.Diagnostics;

namespace Singletons
{
    internal static class ProcessArgumentsReader
    {
        internal static string GetArguments(ProcessStartInfo info) => info.Arguments;
        internal static string GetText(ProcessStartInfo info) => info.Arguments;
    }
}
