using LanlaZa.EditorInput;

namespace Singletons
{
    internal static class StaticHolder0336
    {
        internal static PromptEntityResult GetEntity(Editor editor, PromptEntityOptions options) => editor.GetEntity(options);
    }
}
