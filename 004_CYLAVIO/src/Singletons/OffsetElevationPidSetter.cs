using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class OffsetElevationPidSetter
    {
        internal static void SetSecondary(offElv point, string value) => point.PID = value;
    }
}
