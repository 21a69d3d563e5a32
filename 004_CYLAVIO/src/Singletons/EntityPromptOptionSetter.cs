using LanlaZa.EditorInput;

namespace Singletons
{
    internal static class EntityPromptOptionSetter
    {
        internal static void SetAllowLocked(PromptEntityOptions options, bool allow) => options.AllowObjectOnLockedLayer = allow;
        internal static void SetAllowLockedLayer(PromptEntityOptions options, bool allow) => options.AllowObjectOnLockedLayer = allow;
        internal static void SetAllowNone(PromptEntityOptions options, bool allow) => options.AllowNone = allow;
        internal static void SetOption(PromptEntityOptions options, bool allow) => options.AllowObjectOnLockedLayer = allow;
    }
}
