using LanlaZa.EditorInput;

namespace Singletons
{
    internal static class SingletonHolder410
    {
        internal static double GetDoubleValue(PromptDoubleResult result) => result.Value;
    }
}
