using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class StateHolder1092
    {
        internal static bool Invoke(ProfileStyle style) => style.showElevationLabels;
        internal static bool IsEnabled(ProfileStyle style) => style.showElevationLabels;
    }
}
