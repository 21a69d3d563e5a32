using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class LineWidthHolder
    {
        internal static double GetValue(ProfileStyle style) => style.ProfileLineThickness;
    }
}
