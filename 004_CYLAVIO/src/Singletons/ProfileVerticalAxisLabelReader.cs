using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class ProfileVerticalAxisLabelReader
    {
        internal static bool Invoke(ProfileStyle style) => style.VertAxisLabel;
        internal static bool IsEnabled(ProfileStyle style) => style.VertAxisLabel;
    }
}
