using LanlaZa.EditorInput;

namespace Singletons
{
    internal static class StaticHolder1276
    {
        internal static void SetAllowNone(PromptPointOptions options, bool value) => options.AllowNone = value;
    }
}
