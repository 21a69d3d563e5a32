using LanlaZa.EditorInput;

namespace Singletons
{
    internal static class InstanceHolder1210
    {
        internal static void SetDefaultValue(PromptDoubleOptions options, double value) => options.DefaultValue = value;
    }
}
