using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class ProfileRightPaddingReader
    {
        internal static double GetValue(ProfileStyle style) => style.RightPadding;
        internal static double Invoke(ProfileStyle style) => style.RightPadding;
    }
}
