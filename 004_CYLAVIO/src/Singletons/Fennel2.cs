using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class Fennel2
    {
        internal static bool Invoke(ProfileStyle style) => style.VerticalAxisHeaderEnabled;
        internal static bool IsEnabled(ProfileStyle style) => style.VerticalAxisHeaderEnabled;
    }
}
