using LanlaZa.EditorInput;

namespace Singletons
{
    internal static class KeywordClearer
    {
        internal static void Clear(KeywordCollection keywords) => keywords.Clear();
    }
}
