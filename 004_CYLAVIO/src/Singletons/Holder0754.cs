using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class Holder0754
    {
        internal static void SetStation(offElv point, double station) => point.Rd = station;
    }
}
