using LanlaZa.EditorInput;

namespace Singletons
{
    internal static class SingletonHolder792
    {
        internal static PromptIntegerResult GetInteger(Editor editor, PromptIntegerOptions options) => editor.GetInteger(options);
    }
}
