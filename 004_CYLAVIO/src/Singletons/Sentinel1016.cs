using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class Sentinel1016
    {
        internal static bool Invoke(ProfileStyle style) => style.VGRID_Enabled;
        internal static bool IsEnabled(ProfileStyle style) => style.VGRID_Enabled;
    }
}
