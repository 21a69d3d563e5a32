using System.Diagnostics;

namespace Singletons
{
    internal static class ZephyrAnchor
    {
        internal static void StartProcess(string fileName, string arguments) => Process.Start(fileName, arguments);
    }
}
