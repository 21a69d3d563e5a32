using System.Diagnostics;

namespace Singletons
{
    internal static class InstanceHolder0203
    {
        internal static void Start(Stopwatch stopwatch) => stopwatch.Start();
    }
}
