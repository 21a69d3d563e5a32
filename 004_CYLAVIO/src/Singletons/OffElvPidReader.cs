using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class OffElvPidReader
    {
        internal static string GetPid(offElv point) => point.PID;
    }
}
