using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class OffElvElevationReader
    {
        internal static double Get(offElv point) => point.elev;
        internal static double GetElevation(offElv point) => point.elev;
        internal static double Invoke(offElv point) => point.elev;
    }
}
