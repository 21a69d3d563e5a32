using System.Diagnostics;
using System.IO;

namespace Singletons
{
    internal static class ProcessStandardOutputGetter
    {
        internal static StreamReader Call(Process process) => process.StandardOutput;
    }
}
