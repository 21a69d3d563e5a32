using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class Holder0035
    {
        internal static double GetSectionKey(XSECLINE line) => line.chainage;
        internal static double GetStation(XSECLINE line) => line.chainage;
    }
}
