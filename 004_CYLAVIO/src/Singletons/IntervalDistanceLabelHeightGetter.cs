using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class IntervalDistanceLabelHeightGetter
    {
        internal static double GetValue(ProfileStyle style) => style.IntDistLabelTH;
        internal static double Invoke(ProfileStyle style) => style.IntDistLabelTH;
    }
}
