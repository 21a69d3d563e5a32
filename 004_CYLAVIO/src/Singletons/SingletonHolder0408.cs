using LanlaZa.EditorInput;

namespace Singletons
{
    internal static class SingletonHolder0408
    {
        internal static PromptStatus GetDoubleStatus(PromptResult result) => result.Status;
    }
}
