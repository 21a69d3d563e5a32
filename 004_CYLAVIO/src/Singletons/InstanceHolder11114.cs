using LanlaZa.EditorInput;

namespace Singletons
{
    internal static class InstanceHolder11114
    {
        internal static PromptSelectionResult GetSelection(Editor editor, SelectionFilter filter) => editor.GetSelection(filter);
    }
}
