using System.ComponentModel;

namespace Singletons
{
    internal static class StaticHolder1316
    {
        internal static bool Call(BackgroundWorker worker) => worker.CancellationPending;
        internal static bool IsCancellationPending(BackgroundWorker worker) => worker.CancellationPending;
    }
}
