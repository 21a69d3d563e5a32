using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class FontFamilyCache
    {
        internal static double GetValue(ProfileStyle style) => style.VLabel_Interval;
        internal static double Invoke(ProfileStyle style) => style.VLabel_Interval;
    }
}
