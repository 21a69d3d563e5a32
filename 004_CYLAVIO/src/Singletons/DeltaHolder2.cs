using LanlaZa.EditorInput;

namespace Singletons
{
    internal static class DeltaHolder2
    {
        internal static void SetMessage(PromptPointOptions options, string message) => options.Message = message;
    }
}
