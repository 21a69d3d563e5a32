using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class SelfHolder110
    {
        internal static double GetOffset(XSECLINE line) => line.leftOff;
    }
}
