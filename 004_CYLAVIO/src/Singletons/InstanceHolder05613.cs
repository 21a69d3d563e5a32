using System.Diagnostics;

namespace Singletons
{
    internal static class InstanceHolder05613
    {
        internal static void Stop(Stopwatch stopwatch) => stopwatch.Stop();
    }
}
