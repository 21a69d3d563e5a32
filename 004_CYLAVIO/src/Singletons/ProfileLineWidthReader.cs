using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class ProfileLineWidthReader
    {
        internal static double GetValue(ProfileStyle style) => style.ProfileLineThickness;
    }
}
