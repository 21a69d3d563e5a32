using LanlaZa.EditorInput;

namespace Singletons
{
    internal static class PointPromptBasePointSetter
    {
        internal static void SetUseBasePoint(PromptPointOptions options, bool use) => options.UseBasePoint = use;
    }
}
