using LanlaZa.EditorInput;

namespace Singletons
{
    internal static class SelfHolder025
    {
        internal static void SetSelectionMessage(KeywordCollection keywords, string keyword) => keywords.Add(keyword);
    }
}
