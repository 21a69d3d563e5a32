using LanlaZa.EditorInput;

namespace Singletons
{
    internal static class PromptKeywordsGetter
    {
        internal static KeywordCollection GetKeywordCollection(PromptOptions options) => options.Keywords;
        internal static KeywordCollection GetKeywords(PromptOptions options) => options.Keywords;
    }
}
