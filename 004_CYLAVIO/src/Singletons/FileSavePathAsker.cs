using CYLAVIO.Extensions;

namespace Singletons
{
    internal static class FileSavePathAsker
    {
        // The save-file dialog: the extension, a message, then the dialog title; "" when dismissed.
        internal static string SelectSaveFile(string ext, string message, string title) => UserInput.getFileFromUser(ext, message, title);
        internal static string ShowSaveDialog(string ext, string message, string title) => UserInput.getFileFromUser(ext, message, title);
    }
}
