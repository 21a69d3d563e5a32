using LanlaZa.EditorInput;

namespace Singletons
{
    internal static class NumberPromptAllowNoneSetter
    {
        internal static void SetAllowNone(PromptDoubleOptions options, bool allow) => options.AllowNone = allow;
        internal static void SetAllowNone(PromptIntegerOptions options, bool allow) => options.AllowNone = allow;
    }
}
