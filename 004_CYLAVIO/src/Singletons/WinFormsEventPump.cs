namespace Singletons
{
    internal static class WinFormsEventPump
    {
        internal static void Call() => System.Windows.Forms.Application.DoEvents();
        internal static void DoEvents() => System.Windows.Forms.Application.DoEvents();
        internal static void ProcessMessages() => System.Windows.Forms.Application.DoEvents();
        internal static void Refresh() => System.Windows.Forms.Application.DoEvents();
        internal static void Run() => System.Windows.Forms.Application.DoEvents();
        internal static void UpdateScreen() => System.Windows.Forms.Application.DoEvents();
    }
}
