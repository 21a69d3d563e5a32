using LanlaZa.EditorInput;

namespace Singletons
{
    internal static class InstanceHolder0589
    {
        internal static void SetAllowNone(PromptKeywordOptions options, bool allowNone) => options.AllowNone = allowNone;
    }
}
