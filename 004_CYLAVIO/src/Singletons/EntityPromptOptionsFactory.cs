using LanlaZa.EditorInput;

namespace Singletons
{
    internal static class EntityPromptOptionsFactory
    {
        internal static PromptEntityOptions Create(string message) => new PromptEntityOptions(message);
        internal static PromptEntityOptions CreateEntityOptions(string message) => new PromptEntityOptions(message);
        internal static PromptEntityOptions CreateOptions(string message) => new PromptEntityOptions(message);
    }
}
