using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class XSectionOffsetSetter
    {
        internal static void SetMidOffset(XSection section, double offset) => section.cpDist = offset;
        internal static void SetStartChainage(XSection section, double chainage) => section.Offset = chainage;
    }
}
