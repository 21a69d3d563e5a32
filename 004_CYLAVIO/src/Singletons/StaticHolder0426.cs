using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class StaticHolder0426
    {
        internal static bool Invoke(ProfileStyle style) => style.VertAxisLabel;
        internal static bool IsEnabled(ProfileStyle style) => style.VertAxisLabel;
    }
}
