using LanlaZa.EditorInput;

namespace Singletons
{
    internal static class SelectionPromptOptionsFactory
    {
        internal static PromptSelectionOptions CreateSelectionOptions() => new PromptSelectionOptions();
    }
}
