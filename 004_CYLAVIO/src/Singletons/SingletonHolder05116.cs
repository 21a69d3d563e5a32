using System.Diagnostics;

namespace Singletons
{
    internal static class SingletonHolder05116
    {
        internal static Process CreateProcess() => new Process();
        internal static Process Invoke() => new Process();
    }
}
