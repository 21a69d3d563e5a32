using LanlaZa.EditorInput;

namespace Singletons
{
    internal static class InstanceHolder0546
    {
        internal static PromptPointResult GetCorner(Editor editor, PromptCornerOptions options) => editor.GetCorner(options);
    }
}
