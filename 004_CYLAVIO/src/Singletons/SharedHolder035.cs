using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;

namespace Singletons
{
    internal static class SharedHolder035
    {
        // Asks the user to select objects with the given prompt; null when nothing is selected.
        internal static SelectionSet Invoke(string message) => Select(message);
        internal static SelectionSet SelectEntities(string message) => Select(message);
        internal static SelectionSet SelectObjects(string message) => Select(message);

        private static SelectionSet Select(string message)
        {
            PromptSelectionResult result = Application.DocumentManager.MdiActiveDocument.Editor.GetSelection(new PromptSelectionOptions { MessageForAdding = message });
            return result.Status == PromptStatus.OK ? result.Value : null;
        }
    }
}
