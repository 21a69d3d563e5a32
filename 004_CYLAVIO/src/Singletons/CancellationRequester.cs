using System.Threading;

namespace Singletons
{
    internal static class CancellationRequester
    {
        internal static void Cancel(CancellationTokenSource source) => source.Cancel();
    }
}
