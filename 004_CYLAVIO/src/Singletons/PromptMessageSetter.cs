using LanlaZa.EditorInput;

namespace Singletons
{
    internal static class PromptMessageSetter
    {
        internal static void SetMessage(PromptOptions options, string message) => options.Message = message;
        internal static void SetRejectMessage(PromptEntityOptions options, string message) => options.SetRejectMessage(message);
    }
}
