using LanlaZa.ApplicationServices;

namespace Singletons
{
    internal static class CommandStringSender
    {
        internal static void SendStringToExecute(Document document, string command, bool activate, bool wrapUpInactiveDoc, bool echoCommand) => document.SendStringToExecute(command, activate, wrapUpInactiveDoc, echoCommand);
    }
}
