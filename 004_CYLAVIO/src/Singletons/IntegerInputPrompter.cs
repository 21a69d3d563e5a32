using CYLAVIO.Extensions;

namespace Singletons
{
    internal static class IntegerInputPrompter
    {
        internal static int GetInteger(string message, int defaultValue, int min) => UserInput.getIntegerFromUser(message, defaultValue, min);
    }
}
