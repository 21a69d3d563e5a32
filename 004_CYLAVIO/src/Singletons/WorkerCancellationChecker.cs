using System.ComponentModel;

namespace Singletons
{
    internal static class WorkerCancellationChecker
    {
        internal static bool Call(BackgroundWorker worker) => worker.CancellationPending;
        internal static bool IsCancellationPending(BackgroundWorker worker) => worker.CancellationPending;
    }
}
