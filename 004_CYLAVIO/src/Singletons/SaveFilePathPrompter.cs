using CYLAVIO.Extensions;

namespace Singletons
{
    internal static class SaveFilePathPrompter
    {
        // the save-file dialog: the extension, then the dialog title; "" when dismissed
        internal static string AskFileName(string ext, string title) => UserInput.getFiletoSaveFromUser(ext, title);
        internal static string GetSavePath(string ext, string title) => UserInput.getFiletoSaveFromUser(ext, title);
        internal static string PromptSaveFileName(string ext, string title) => UserInput.getFiletoSaveFromUser(ext, title);
        internal static string SelectFile(string ext, string title) => UserInput.getFiletoSaveFromUser(ext, title);
    }
}
