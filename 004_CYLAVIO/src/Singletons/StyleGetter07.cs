using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class StyleGetter07
    {
        internal static bool Invoke(ProfileStyle style) => style.Title_Enabled;
    }
}
