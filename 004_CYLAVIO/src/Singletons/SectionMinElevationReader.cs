using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class SectionMinElevationReader
    {
        internal static double Get(XSection section) => section.minZ;
        internal static double GetMinElevation(XSection section) => section.minZ;
        internal static double Invoke(XSection section) => section.minZ;
    }
}
