using LanlaZa.EditorInput;

namespace Singletons
{
    internal static class KeywordPromptOptionsFactory
    {
        internal static PromptKeywordOptions CreateKeywordOptions(string message) => new PromptKeywordOptions(message);
    }
}
