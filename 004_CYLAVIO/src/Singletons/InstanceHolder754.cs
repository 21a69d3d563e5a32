using LanlaZa.EditorInput;

namespace Singletons
{
    internal static class InstanceHolder754
    {
        internal static int GetIntegerValue(PromptIntegerResult result) => result.Value;
    }
}
