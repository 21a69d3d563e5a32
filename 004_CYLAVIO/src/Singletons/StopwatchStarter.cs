using System.Diagnostics;

namespace Singletons
{
    internal static class StopwatchStarter
    {
        internal static void Start(Stopwatch stopwatch) => stopwatch.Start();
    }
}
