using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class InstanceHolder0789
    {
        internal static bool Invoke(ProfileStyle style) => style.HGRID_Enabled;
        internal static bool IsEnabled(ProfileStyle style) => style.HGRID_Enabled;
    }
}
