using LanlaZa.EditorInput;

namespace Singletons
{
    internal static class EntityPromptAllowNoneSetter
    {
        internal static void SetAllowNone(PromptEntityOptions options, bool allow) => options.AllowNone = allow;
    }
}
