using LanlaZa.EditorInput;

namespace Singletons
{
    internal static class ZeroInputAllowanceSetter
    {
        internal static void SetAllowZero(PromptDoubleOptions options, bool value) => options.AllowZero = value;
        internal static void SetAllowZero(PromptIntegerOptions options, bool value) => options.AllowZero = value;
    }
}
