using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class VerticalGridIntervalGetter
    {
        internal static double GetValue(ProfileStyle style) => style.VGRID_Interval;
        internal static double Invoke(ProfileStyle style) => style.VGRID_Interval;
    }
}
