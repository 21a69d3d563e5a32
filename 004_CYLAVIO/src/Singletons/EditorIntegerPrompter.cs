using LanlaZa.EditorInput;

namespace Singletons
{
    internal static class EditorIntegerPrompter
    {
        internal static PromptIntegerResult GetInteger(Editor editor, PromptIntegerOptions options) => editor.GetInteger(options);
    }
}
