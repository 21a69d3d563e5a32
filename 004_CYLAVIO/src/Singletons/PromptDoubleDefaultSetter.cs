using LanlaZa.EditorInput;

namespace Singletons
{
    internal static class PromptDoubleDefaultSetter
    {
        internal static void SetDefaultValue(PromptDoubleOptions options, double value) => options.DefaultValue = value;
    }
}
