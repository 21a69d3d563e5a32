using LanlaZa.EditorInput;

namespace Singletons
{
    internal static class IntegerPromptDefaultSetter
    {
        internal static void SetDefaultValue(PromptIntegerOptions options, int value) => options.DefaultValue = value;
    }
}
