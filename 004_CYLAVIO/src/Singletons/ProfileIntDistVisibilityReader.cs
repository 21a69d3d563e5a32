using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class ProfileIntDistVisibilityReader
    {
        internal static bool Invoke(ProfileStyle style) => style.showIntDist;
        internal static bool IsEnabled(ProfileStyle style) => style.showIntDist;
    }
}
