using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class StyleGetter09
    {
        internal static double Invoke(ProfileStyle style) => style.ProfileLineThickness;
    }
}
