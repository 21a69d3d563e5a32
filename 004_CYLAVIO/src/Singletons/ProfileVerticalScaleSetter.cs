using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class ProfileVerticalScaleSetter
    {
        // the vertical scale of the profile drawing
        internal static void Assign(ProfileStyle style, double scale) => style.VerticalScale = scale;
        internal static void SetValue(ProfileStyle style, double scale) => style.VerticalScale = scale;
    }
}
