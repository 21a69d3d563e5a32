namespace Singletons
{
    internal static class PendingUiEventsProcessor
    {
        internal static void Call() => System.Windows.Forms.Application.DoEvents();
        internal static void DoEvents() => System.Windows.Forms.Application.DoEvents();
        internal static void ProcessEvents() => System.Windows.Forms.Application.DoEvents();
        internal static void Refresh() => System.Windows.Forms.Application.DoEvents();
        internal static void Run() => System.Windows.Forms.Application.DoEvents();
        internal static void UpdateStatus() => System.Windows.Forms.Application.DoEvents();
    }
}
