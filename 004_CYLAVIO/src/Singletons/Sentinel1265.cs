using LanlaZa.EditorInput;

namespace Singletons
{
    internal static class Sentinel1265
    {
        internal static PromptSelectionOptions CreateSelectionOptions() => new PromptSelectionOptions();
    }
}
