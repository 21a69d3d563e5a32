using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class ProfileHGridIntervalReader
    {
        internal static double GetValue(ProfileStyle style) => style.HGRID_Interval;
        internal static double Invoke(ProfileStyle style) => style.HGRID_Interval;
    }
}
