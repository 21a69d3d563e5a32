using System.Threading;

namespace Singletons
{
    internal static class Sentinel1206
    {
        internal static void Cancel(CancellationTokenSource source) => source.Cancel();
    }
}
