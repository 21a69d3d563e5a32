using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class ProfileVerticalScaleReader
    {
        internal static double GetVerticalScale(ProfileStyle style) => style.VerticalScale;
        internal static double GetValue(ProfileStyle style) => style.VerticalScale;
        internal static double Invoke(ProfileStyle style) => style.VerticalScale;
    }
}
