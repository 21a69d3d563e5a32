using CYLAVIO.Extensions;

namespace Singletons
{
    internal static class TinNamePrompter
    {
        internal static string GetString(string message) => UserInput.getTinFromUser(message);
    }
}
