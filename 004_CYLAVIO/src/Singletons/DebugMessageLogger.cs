using System.Diagnostics;

namespace Singletons
{
    internal static class DebugMessageLogger
    {
        internal static void Invoke(string message) => Debug.WriteLine(message);
        internal static void LogException(string message) => Debug.WriteLine(message);
    }
}
