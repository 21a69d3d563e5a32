using LanlaZa.EditorInput;

namespace Singletons
{
    internal static class SharedHolder055
    {
        internal static PromptPointResult GetPoint(Editor editor, PromptPointOptions options) => editor.GetPoint(options);
    }
}
