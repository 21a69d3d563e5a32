using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class SectionMinZReader
    {
        internal static double Get(XSection section) => section.minZ;
    }
}
