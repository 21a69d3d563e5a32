using System.Diagnostics;
using System.IO;

namespace Singletons
{
    internal static class SingletonHolder0332
    {
        internal static StreamReader GetStandardOutput(Process process) => process.StandardOutput;
    }
}
