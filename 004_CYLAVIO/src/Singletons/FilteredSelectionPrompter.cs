using LanlaZa.EditorInput;

namespace Singletons
{
    internal static class FilteredSelectionPrompter
    {
        internal static PromptSelectionResult GetSelection(Editor editor, SelectionFilter filter) => editor.GetSelection(filter);
    }
}
