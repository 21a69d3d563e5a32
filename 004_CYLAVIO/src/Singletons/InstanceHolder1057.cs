namespace Singletons
{
    internal static class InstanceHolder1057
    {
        internal static void SelectImageFolder() => new System.Windows.Forms.FolderBrowserDialog().ShowDialog();
    }
}
