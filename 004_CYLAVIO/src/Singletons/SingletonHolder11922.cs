using CYLAVIO.Extensions;

namespace Singletons
{
    internal static class SingletonHolder11922
    {
        internal static int GetInteger(string message, int defaultValue, int min) => UserInput.getIntegerFromUser(message, defaultValue, min);
    }
}
