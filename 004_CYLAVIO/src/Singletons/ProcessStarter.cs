using System.Diagnostics;

namespace Singletons
{
    internal static class ProcessStarter
    {
        internal static bool Call(Process process) => process.Start();
        internal static bool Start(Process process) => process.Start();
    }
}
