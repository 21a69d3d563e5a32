using LanlaZa.EditorInput;

namespace Singletons
{
    internal static class PromptKeywordAdder
    {
        internal static void AddKeyword(KeywordCollection keywords, string keyword) => keywords.Add(keyword);
    }
}
