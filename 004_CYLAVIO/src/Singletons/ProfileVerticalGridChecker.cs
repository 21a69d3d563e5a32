using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class ProfileVerticalGridChecker
    {
        internal static bool Invoke(ProfileStyle style) => style.VGRID_Enabled;
        internal static bool IsEnabled(ProfileStyle style) => style.VGRID_Enabled;
    }
}
