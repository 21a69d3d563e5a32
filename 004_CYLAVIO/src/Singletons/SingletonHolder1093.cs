namespace Singletons
{
    internal static class SingletonHolder1093
    {
        internal static void ReportProgress(System.ComponentModel.BackgroundWorker worker, int percent) => worker.ReportProgress(percent);
    }
}
