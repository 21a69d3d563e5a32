namespace Singletons
{
    internal static class ImageFolderDialogShower
    {
        internal static void SelectImageFolder() => new System.Windows.Forms.FolderBrowserDialog().ShowDialog();
    }
}
