using System.Diagnostics;

namespace Singletons
{
    internal static class Lilac
    {
        internal static bool HasExited(Process process) => process.HasExited;
    }
}
