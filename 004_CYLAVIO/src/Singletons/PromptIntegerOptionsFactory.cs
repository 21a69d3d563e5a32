using LanlaZa.EditorInput;

namespace Singletons
{
    internal static class PromptIntegerOptionsFactory
    {
        internal static PromptIntegerOptions CreateIntegerOptions(string message) => new PromptIntegerOptions(message);
    }
}
