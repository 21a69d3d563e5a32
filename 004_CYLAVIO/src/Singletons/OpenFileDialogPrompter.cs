namespace Singletons
{
    internal static class OpenFileDialogPrompter
    {
        // Asks for a file with the given dialog title; an empty string when cancelled.
        internal static string SelectFile(string title)
        {
            using (var dialog = new System.Windows.Forms.OpenFileDialog { Title = title })
                return dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK ? dialog.FileName : "";
        }
    }
}
