using LanlaZa.EditorInput;

namespace Singletons
{
    internal static class Rampart2
    {
        internal static string GetDefault(KeywordCollection keywords) => keywords.Default;
    }
}
