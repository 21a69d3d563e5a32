using System.Diagnostics;

namespace Singletons
{
    internal static class SingletonHolder91
    {
        internal static Stopwatch CreateStopwatch() => new Stopwatch();
    }
}
