using LanlaZa.EditorInput;

namespace Singletons
{
    internal static class SelectionWithOptionsPrompter
    {
        internal static PromptSelectionResult GetSelection(Editor editor, PromptSelectionOptions options, SelectionFilter filter) => editor.GetSelection(options, filter);
    }
}
