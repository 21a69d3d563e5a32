using LanlaZa.EditorInput;

namespace Singletons
{
    internal static class StaticHolder0604
    {
        internal static PromptDoubleResult GetDouble(Editor editor, PromptDoubleOptions options) => editor.GetDouble(options);
    }
}
