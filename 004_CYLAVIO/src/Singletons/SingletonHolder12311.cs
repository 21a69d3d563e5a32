using LanlaZa.EditorInput;

namespace Singletons
{
    internal static class SingletonHolder12311
    {
        internal static PromptSelectionResult GetSelection(Editor editor) => editor.GetSelection();
    }
}
