using LanlaZa.EditorInput;

namespace Singletons
{
    internal static class EditorEntityPrompter
    {
        internal static PromptEntityResult GetEntity(Editor editor, PromptEntityOptions options) => editor.GetEntity(options);
    }
}
