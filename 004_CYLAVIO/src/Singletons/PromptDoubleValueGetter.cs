using LanlaZa.EditorInput;

namespace Singletons
{
    internal static class PromptDoubleValueGetter
    {
        internal static double GetDoubleValue(PromptDoubleResult result) => result.Value;
    }
}
