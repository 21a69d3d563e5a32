using LanlaZa.EditorInput;

namespace Singletons
{
    internal static class PromptIntegerValueReader
    {
        internal static int GetIntegerValue(PromptIntegerResult result) => result.Value;
    }
}
