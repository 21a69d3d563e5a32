using CYLAVIO.Extensions;

namespace Singletons
{
    internal static class SaveFileNamePrompter
    {
        // a file name from the save dialog: the extension, then the message; "" when dismissed
        internal static string GetValue(string ext, string message) => UserInput.getFileFromUser(ext, message);
        internal static string PromptFileName(string ext, string message) => UserInput.getFileFromUser(ext, message);
        internal static string SelectFile(string ext, string message) => UserInput.getFileFromUser(ext, message);
    }
}
