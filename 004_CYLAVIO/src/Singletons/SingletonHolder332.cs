using System.Diagnostics;
using System.IO;

namespace Singletons
{
    internal static class SingletonHolder332
    {
        internal static StreamReader Call(Process process) => process.StandardOutput;
    }
}
