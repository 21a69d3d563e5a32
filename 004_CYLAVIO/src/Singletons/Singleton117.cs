using LanlaZa.EditorInput;

namespace Singletons
{
    internal static class Singleton117
    {
        internal static PromptSelectionResult GetSelection(Editor editor) => editor.GetSelection();
    }
}
