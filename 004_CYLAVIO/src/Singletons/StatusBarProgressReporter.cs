namespace Singletons
{
    internal static class StatusBarProgressReporter
    {
        // Shows the message and percentage on the host's status bar.
        internal static void ReportProgress(string message, double percent) => LanlaZa.ApplicationServices.Application.SetStatusBarProgress(message, percent);
        internal static void ShowProgress(string message, double percent) => LanlaZa.ApplicationServices.Application.SetStatusBarProgress(message, percent);
        internal static void UpdateProgress(string message, double percent) => LanlaZa.ApplicationServices.Application.SetStatusBarProgress(message, percent);
        internal static void UpdateStatus(string message, double percent) => LanlaZa.ApplicationServices.Application.SetStatusBarProgress(message, percent);
    }
}
