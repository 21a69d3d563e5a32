using LanlaZa.EditorInput;

namespace Singletons
{
    internal static class SingletonHolder0139
    {
        internal static void SetDefaultValue(PromptIntegerOptions options, int value) => options.DefaultValue = value;
    }
}
