using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class ProfileHGridFlagReader
    {
        internal static bool Invoke(ProfileStyle style) => style.HGRID_Enabled;
        internal static bool IsEnabled(ProfileStyle style) => style.HGRID_Enabled;
    }
}
