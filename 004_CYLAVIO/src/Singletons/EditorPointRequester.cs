using LanlaZa.EditorInput;

namespace Singletons
{
    internal static class EditorPointRequester
    {
        internal static PromptPointResult GetPoint(Editor editor, string message) => editor.GetPoint(message);
    }
}
