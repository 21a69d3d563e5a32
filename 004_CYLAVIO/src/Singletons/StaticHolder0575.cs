using LanlaZa.EditorInput;

namespace Singletons
{
    internal static class StaticHolder0575
    {
        internal static PromptPointOptions CreatePointOptions(string message) => new PromptPointOptions(message);
        internal static PromptPointOptions CreatePromptPointOptions(string message) => new PromptPointOptions(message);
    }
}
