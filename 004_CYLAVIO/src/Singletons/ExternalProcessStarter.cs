using System.Diagnostics;

namespace Singletons
{
    internal static class ExternalProcessStarter
    {
        internal static void StartProcess(string fileName, string arguments) => Process.Start(fileName, arguments);
    }
}
