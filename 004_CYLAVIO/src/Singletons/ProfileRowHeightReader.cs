using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class ProfileRowHeightReader
    {
        internal static double GetValue(ProfileStyle style) => style.RowHeight;
        internal static double Invoke(ProfileStyle style) => style.RowHeight;
    }
}
