using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class ProfileHeaderVisibilityReader
    {
        internal static bool Invoke(ProfileStyle style) => style.ShowHeaders;
        internal static bool IsEnabled(ProfileStyle style) => style.ShowHeaders;
    }
}
