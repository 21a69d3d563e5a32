using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class ProfileHClipChecker
    {
        internal static bool Invoke(ProfileStyle style) => style.Hclip;
        internal static bool IsEnabled(ProfileStyle style) => style.Hclip;
    }
}
