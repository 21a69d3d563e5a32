using LanlaZa.EditorInput;

namespace Singletons
{
    internal static class PointInputNoneAllowanceSetter
    {
        internal static void SetAllowNone(PromptPointOptions options, bool value) => options.AllowNone = value;
    }
}
