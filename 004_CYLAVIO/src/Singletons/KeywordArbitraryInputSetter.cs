using LanlaZa.EditorInput;

namespace Singletons
{
    internal static class KeywordArbitraryInputSetter
    {
        internal static void SetAllowArbitraryInput(PromptKeywordOptions options, bool value) => options.AllowArbitraryInput = value;
    }
}
