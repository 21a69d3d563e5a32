using LanlaZa.EditorInput;

namespace Singletons
{
    internal static class NegativeInputAllowanceSetter
    {
        internal static void SetAllowNegative(PromptDoubleOptions options, bool allow) => options.AllowNegative = allow;
        internal static void SetAllowNegative(PromptIntegerOptions options, bool allow) => options.AllowNegative = allow;
    }
}
