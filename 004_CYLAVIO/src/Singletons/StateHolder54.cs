using LanlaZa.EditorInput;

namespace Singletons
{
    internal static class StateHolder54
    {
        internal static void SetAllowArbitraryInput(PromptKeywordOptions options, bool value) => options.AllowArbitraryInput = value;
    }
}
