using LanlaZa.EditorInput;

namespace Singletons
{
    internal static class EditorKeywordPrompter
    {
        internal static PromptResult GetKeyword(Editor editor, PromptKeywordOptions options) => editor.GetKeywords(options);
        internal static PromptResult GetKeywords(Editor editor, PromptKeywordOptions options) => editor.GetKeywords(options);
    }
}
