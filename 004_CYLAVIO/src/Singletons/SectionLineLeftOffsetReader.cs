using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class SectionLineLeftOffsetReader
    {
        internal static double GetOffset(XSECLINE line) => line.leftOff;
    }
}
