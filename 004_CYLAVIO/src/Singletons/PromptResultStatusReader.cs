using LanlaZa.EditorInput;

namespace Singletons
{
    internal static class PromptResultStatusReader
    {
        internal static PromptStatus GetDoubleStatus(PromptResult result) => result.Status;
    }
}
