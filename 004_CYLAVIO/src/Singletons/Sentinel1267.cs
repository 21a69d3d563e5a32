using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class Sentinel1267
    {
        internal static bool Invoke(ProfileStyle style) => style.showSlope;
        internal static bool IsEnabled(ProfileStyle style) => style.showSlope;
    }
}
