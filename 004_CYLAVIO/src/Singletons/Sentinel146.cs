using System.Diagnostics;

namespace Singletons
{
    internal static class Sentinel146
    {
        internal static void Kill(Process process) => process.Kill();
    }
}
