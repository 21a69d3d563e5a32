using LanlaZa.EditorInput;

namespace Singletons
{
    internal static class SingletonHolder0726
    {
        internal static string GetStringResult(PromptResult result) => result.StringResult;
    }
}
