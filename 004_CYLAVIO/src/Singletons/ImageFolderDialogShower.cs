namespace Singletons
{
    internal static class ImageFolderDialogShower
    {
        internal static void ShowFolderDialog() => new System.Windows.Forms.FolderBrowserDialog().ShowDialog();
    }
}
