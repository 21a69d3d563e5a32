using System.Diagnostics;

namespace Singletons
{
    internal static class StopwatchStopper
    {
        internal static void Stop(Stopwatch stopwatch) => stopwatch.Stop();
    }
}
