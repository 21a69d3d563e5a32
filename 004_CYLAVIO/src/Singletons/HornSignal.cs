using LanlaZa.EditorInput;

namespace Singletons
{
    internal static class HornSignal
    {
        internal static PromptPointResult GetPoint(Editor editor, string message) => editor.GetPoint(message);
    }
}
