namespace Singletons
{
    internal static class WrenToken
    {
        internal static bool? ShowDialog(System.Windows.Window window) => window.ShowDialog();
    }
}
