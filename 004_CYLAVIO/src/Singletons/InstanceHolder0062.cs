using CYLAVIO.Extensions;

namespace Singletons
{
    internal static class InstanceHolder0062
    {
        internal static string GetString(string message) => UserInput.getTinFromUser(message);
    }
}
