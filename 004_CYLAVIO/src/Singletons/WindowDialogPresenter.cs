namespace Singletons
{
    internal static class WindowDialogPresenter
    {
        internal static bool? ShowDialog(System.Windows.Window window) => window.ShowDialog();
    }
}
