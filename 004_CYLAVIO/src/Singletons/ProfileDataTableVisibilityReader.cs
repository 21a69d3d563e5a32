using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class ProfileDataTableVisibilityReader
    {
        internal static bool Invoke(ProfileStyle style) => style.ShowDataTable;
        internal static bool IsEnabled(ProfileStyle style) => style.ShowDataTable;
    }
}
