using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class ProfileLeftPaddingReader
    {
        internal static double GetValue(ProfileStyle style) => style.LeftPadding;
        internal static double Invoke(ProfileStyle style) => style.LeftPadding;
    }
}
