using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class SingletonHolder10621
    {
        // the vertical scale of the profile drawing
        internal static void Assign(ProfileStyle style, double scale) => style.VerticalScale = scale;
        internal static void SetValue(ProfileStyle style, double scale) => style.VerticalScale = scale;
    }
}
