using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class AxisOffsetHolder
    {
        internal static double GetValue(ProfileStyle style) => style.VTickSize;
    }
}
