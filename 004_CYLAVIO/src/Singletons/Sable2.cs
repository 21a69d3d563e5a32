using LanlaZa.EditorInput;

namespace Singletons
{
    internal static class Sable2
    {
        internal static void SetUseBasePoint(PromptPointOptions options, bool use) => options.UseBasePoint = use;
    }
}
