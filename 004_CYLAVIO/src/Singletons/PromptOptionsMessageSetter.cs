using LanlaZa.EditorInput;

namespace Singletons
{
    internal static class PromptOptionsMessageSetter
    {
        internal static void SetMessage(PromptOptions options, string message) => options.Message = message;
    }
}
