using LanlaZa.EditorInput;

namespace Singletons
{
    internal static class EditorSelectionPrompter
    {
        internal static PromptSelectionResult GetSelection(Editor editor) => editor.GetSelection();
    }
}
