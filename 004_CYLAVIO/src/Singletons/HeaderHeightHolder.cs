using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class HeaderHeightHolder
    {
        internal static double GetValue(ProfileStyle style) => style.VHeader_TH;
    }
}
