using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class XSectionZeroOffsetInterpolator
    {
        // adds the point at offset zero when the section has none
        internal static void AddDefaultElevation(XSection section) => section.interpolateZero();
    }
}
