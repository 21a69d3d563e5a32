using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class ProfileElevationLabelVisibilityReader
    {
        internal static bool Invoke(ProfileStyle style) => style.showElevationLabels;
        internal static bool IsEnabled(ProfileStyle style) => style.showElevationLabels;
    }
}
