using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class OffsetElevationPidSetter
    {
        internal static void SetPid(offElv point, string value) => point.PID = value;
    }
}
