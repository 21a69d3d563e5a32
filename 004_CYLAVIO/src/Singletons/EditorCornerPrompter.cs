using LanlaZa.EditorInput;

namespace Singletons
{
    internal static class EditorCornerPrompter
    {
        internal static PromptPointResult GetCorner(Editor editor, PromptCornerOptions options) => editor.GetCorner(options);
    }
}
