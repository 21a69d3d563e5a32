using LanlaZa.EditorInput;

namespace Singletons
{
    internal static class PromptPointOptionsFactory
    {
        internal static PromptPointOptions CreatePointOptions(string message) => new PromptPointOptions(message);
        internal static PromptPointOptions CreatePromptPointOptions(string message) => new PromptPointOptions(message);
    }
}
