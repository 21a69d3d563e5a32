using LanlaZa.EditorInput;

namespace Singletons
{
    internal static class DefaultKeywordSetter
    {
        internal static void SetDefault(KeywordCollection keywords, string keyword) => keywords.Default = keyword;
    }
}
