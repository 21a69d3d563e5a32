using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class ProfileHLabelIntervalReader
    {
        internal static double GetHLabelInterval(ProfileStyle style) => style.HLabel_Interval;
        internal static double GetSetting(ProfileStyle style) => style.HLabel_Interval;
        internal static double GetValue(ProfileStyle style) => style.HLabel_Interval;
        internal static double Invoke(ProfileStyle style) => style.HLabel_Interval;
    }
}
