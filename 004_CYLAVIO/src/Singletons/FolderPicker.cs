using CYLAVIO.Extensions;

namespace Singletons
{
    internal static class FolderPicker
    {
        internal static string SelectFolder(string title) => UserInput.getFolderFromUser(title);
    }
}
