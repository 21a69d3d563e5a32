using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class OffElvPidReader
    {
        internal static string GetLeftSlope(offElv point) => point.PID;
    }
}
