using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class SectionMaxElevationReader
    {
        internal static double Get(XSection section) => section.maxZ;
        internal static double GetMaxElevation(XSection section) => section.maxZ;
    }
}
