using LanlaZa.EditorInput;
using CYLAVIO.Extensions;

namespace Singletons
{
    internal static class UserSelectionSetPrompter
    {
        internal static SelectionSet Invoke(string filter) => UserInput.getSelectionSetFromUser(filter);
        internal static SelectionSet SelectEntities(string filter) => UserInput.getSelectionSetFromUser(filter);
        internal static SelectionSet SelectObjects(string filter) => UserInput.getSelectionSetFromUser(filter);
    }
}
