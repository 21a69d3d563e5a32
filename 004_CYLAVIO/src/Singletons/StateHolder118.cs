using LanlaZa.EditorInput;

namespace Singletons
{
    internal static class StateHolder118
    {
        internal static PromptIntegerOptions CreateIntegerOptions(string message) => new PromptIntegerOptions(message);
    }
}
