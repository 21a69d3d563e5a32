using LanlaZa.EditorInput;

namespace Singletons
{
    internal static class UnfilteredSelectionPrompter
    {
        internal static PromptSelectionResult GetSelection(Editor editor) => editor.GetSelection();
    }
}
