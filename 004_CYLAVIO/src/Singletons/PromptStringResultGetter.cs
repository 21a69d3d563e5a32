using LanlaZa.EditorInput;

namespace Singletons
{
    internal static class PromptStringResultGetter
    {
        internal static string GetStringResult(PromptResult result) => result.StringResult;
    }
}
