using System.Diagnostics;

namespace Singletons
{
    internal static class ProcessLaunchInfoFactory
    {
        internal static ProcessStartInfo CreateStartInfo(string fileName) => new ProcessStartInfo(fileName);
    }
}
