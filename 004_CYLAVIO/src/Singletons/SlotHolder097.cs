using LanlaZa.EditorInput;

namespace Singletons
{
    internal static class SlotHolder097
    {
        internal static SelectionSet GetSelectionSet(PromptSelectionResult result) => result.Value;
    }
}
