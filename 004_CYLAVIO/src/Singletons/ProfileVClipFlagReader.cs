using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class ProfileVClipFlagReader
    {
        internal static bool Invoke(ProfileStyle style) => style.Vclip;
        internal static bool IsEnabled(ProfileStyle style) => style.Vclip;
    }
}
