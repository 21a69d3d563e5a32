using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class Sentinel124
    {
        internal static double Invoke(ProfileStyle style) => style.VerticalScale;
    }
}
