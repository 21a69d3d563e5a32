using System.Diagnostics;

namespace Singletons
{
    internal static class SingletonHolder11220
    {
        internal static void Invoke(string message) => Debug.WriteLine(message);
        internal static void LogException(string message) => Debug.WriteLine(message);
    }
}
