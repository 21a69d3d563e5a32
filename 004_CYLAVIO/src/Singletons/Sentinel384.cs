using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class Sentinel384
    {
        internal static double Get(XSection section) => section.maxZ;
        internal static double GetMaxElevation(XSection section) => section.maxZ;
    }
}
