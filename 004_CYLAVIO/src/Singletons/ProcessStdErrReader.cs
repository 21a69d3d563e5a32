using System.Diagnostics;
using System.IO;

namespace Singletons
{
    internal static class ProcessStdErrReader
    {
        internal static StreamReader Call(Process process) => process.StandardError;
        internal static StreamReader GetStandardError(Process process) => process.StandardError;
    }
}
