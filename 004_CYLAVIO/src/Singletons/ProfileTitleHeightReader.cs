using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class ProfileTitleHeightReader
    {
        internal static double GetValue(ProfileStyle style) => style.TitleTH;
        internal static double Invoke(ProfileStyle style) => style.TitleTH;
    }
}
