using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class SectionLineChainageReader
    {
        internal static double GetSectionKey(XSECLINE line) => line.chainage;
        internal static double GetStation(XSECLINE line) => line.chainage;
    }
}
