using LanlaZa.EditorInput;

namespace Singletons
{
    internal static class InstanceHolder1110
    {
        internal static PromptStatus GetSelectionStatus(PromptSelectionResult result) => result.Status;
    }
}
