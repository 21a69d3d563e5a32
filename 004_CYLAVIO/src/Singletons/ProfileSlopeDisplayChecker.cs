using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class ProfileSlopeDisplayChecker
    {
        internal static bool Invoke(ProfileStyle style) => style.showSlope;
        internal static bool IsEnabled(ProfileStyle style) => style.showSlope;
    }
}
