namespace Singletons
{
    internal static class SlotHolder046
    {
        internal static void ReportError(string message) => LanlaZa.ApplicationServices.Application.ShowAlertDialog(message);
    }
}
