using LanlaZa.EditorInput;

namespace Singletons
{
    internal static class PromptSelectionSetGetter
    {
        internal static SelectionSet GetSelectionSet(PromptSelectionResult result) => result.Value;
    }
}
