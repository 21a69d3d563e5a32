using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class ProfileTitleEnabledReader
    {
        internal static bool Invoke(ProfileStyle style) => style.Title_Enabled;
    }
}
