using LanlaZa.EditorInput;

namespace Singletons
{
    internal static class KeywordPromptAllowNoneSetter
    {
        internal static void SetAllowNone(PromptKeywordOptions options, bool allowNone) => options.AllowNone = allowNone;
    }
}
