using LanlaZa.EditorInput;

namespace Singletons
{
    internal static class PromptDoubleOptionsFactory
    {
        internal static PromptDoubleOptions CreateDoubleOptions(string message) => new PromptDoubleOptions(message);
    }
}
