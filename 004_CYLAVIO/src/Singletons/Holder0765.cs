using LanlaZa.EditorInput;

namespace Singletons
{
    internal static class Holder0765
    {
        internal static PromptResult GetKeyword(Editor editor, PromptKeywordOptions options) => editor.GetKeywords(options);
        internal static PromptResult GetKeywords(Editor editor, PromptKeywordOptions options) => editor.GetKeywords(options);
    }
}
