using System.Diagnostics;

namespace Singletons
{
    internal static class ExternalProcessFactory
    {
        internal static Process CreateProcess() => new Process();
        internal static Process Invoke() => new Process();
    }
}
