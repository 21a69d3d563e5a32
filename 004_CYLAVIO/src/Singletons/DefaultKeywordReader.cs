using LanlaZa.EditorInput;

namespace Singletons
{
    internal static class DefaultKeywordReader
    {
        internal static string GetDefault(KeywordCollection keywords) => keywords.Default;
    }
}
