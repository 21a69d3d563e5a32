using System.Diagnostics;

namespace Singletons
{
    internal static class StopwatchFactory
    {
        internal static Stopwatch CreateStopwatch() => new Stopwatch();
    }
}
