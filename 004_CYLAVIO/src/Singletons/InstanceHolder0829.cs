using LanlaZa.EditorInput;

namespace Singletons
{
    internal static class InstanceHolder0829
    {
        internal static PromptSelectionResult GetSelection(Editor editor, PromptSelectionOptions options, SelectionFilter filter) => editor.GetSelection(options, filter);
    }
}
