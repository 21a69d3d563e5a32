using System.Diagnostics;
using System.IO;

namespace Singletons
{
    internal static class ProcessStdoutStreamGetter
    {
        internal static StreamReader GetStandardOutput(Process process) => process.StandardOutput;
    }
}
