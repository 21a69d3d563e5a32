using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class SlotHolder075
    {
        internal static void SetMidOffset(XSection section, double offset) => section.cpDist = offset;
        internal static void SetStartChainage(XSection section, double chainage) => section.Offset = chainage;
    }
}
