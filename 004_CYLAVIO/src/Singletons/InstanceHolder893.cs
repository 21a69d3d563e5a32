using LanlaZa.EditorInput;

namespace Singletons
{
    internal static class InstanceHolder893
    {
        internal static PromptKeywordOptions CreateKeywordOptions(string message) => new PromptKeywordOptions(message);
    }
}
