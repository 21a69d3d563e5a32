using LanlaZa.EditorInput;

namespace Singletons
{
    internal static class PromptDefaultUsageSetter
    {
        internal static void SetUseDefaultValue(PromptDoubleOptions options, bool useDefault) => options.UseDefaultValue = useDefault;
        internal static void SetUseDefaultValue(PromptIntegerOptions options, bool useDefault) => options.UseDefaultValue = useDefault;
    }
}
