using LanlaZa.EditorInput;

namespace Singletons
{
    internal static class SelectionStatusReader
    {
        internal static PromptStatus GetSelectionStatus(PromptSelectionResult result) => result.Status;
    }
}
