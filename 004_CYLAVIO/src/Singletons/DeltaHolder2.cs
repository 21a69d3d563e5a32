using LanlaZa.EditorInput;

namespace Singletons
{
    internal static class DeltaHolder2
    {
        internal static void SetMessage(PromptOptions options, string message) => options.Message = message;
    }
}
