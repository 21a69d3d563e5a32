using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class ProfileVerticalHeaderTextHeightReader
    {
        internal static double Invoke(ProfileStyle style) => style.VHeader_TH;
    }
}
