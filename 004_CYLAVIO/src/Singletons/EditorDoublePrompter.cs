using LanlaZa.EditorInput;

namespace Singletons
{
    internal static class EditorDoublePrompter
    {
        internal static PromptDoubleResult GetDouble(Editor editor, PromptDoubleOptions options) => editor.GetDouble(options);
    }
}
