namespace Singletons
{
    internal static class WorkerProgressReporter
    {
        internal static void ReportProgress(System.ComponentModel.BackgroundWorker worker, int percent) => worker.ReportProgress(percent);
    }
}
