using LanlaZa.EditorInput;

namespace Singletons
{
    internal static class SingletonHolder09316
    {
        internal static void SetDefault(KeywordCollection keywords, string keyword) => keywords.Default = keyword;
    }
}
