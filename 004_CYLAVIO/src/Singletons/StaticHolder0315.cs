using LanlaZa.EditorInput;

namespace Singletons
{
    internal static class StaticHolder0315
    {
        internal static PromptDoubleOptions CreateDoubleOptions(string message) => new PromptDoubleOptions(message);
    }
}
