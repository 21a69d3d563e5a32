using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class ProfileVAxisHeaderFlagReader
    {
        internal static bool Invoke(ProfileStyle style) => style.VerticalAxisHeaderEnabled;
        internal static bool IsEnabled(ProfileStyle style) => style.VerticalAxisHeaderEnabled;
    }
}
