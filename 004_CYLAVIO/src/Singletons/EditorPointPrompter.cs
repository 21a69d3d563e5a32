using LanlaZa.EditorInput;

namespace Singletons
{
    internal static class EditorPointPrompter
    {
        internal static PromptPointResult GetPoint(Editor editor, PromptPointOptions options) => editor.GetPoint(options);
    }
}
