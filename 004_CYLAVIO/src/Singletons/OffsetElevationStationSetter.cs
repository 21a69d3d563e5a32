using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class OffsetElevationStationSetter
    {
        internal static void SetStation(offElv point, double station) => point.Rd = station;
    }
}
