using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class ProfileElevLabelHeightReader
    {
        internal static double Invoke(ProfileStyle style) => style.ElevationLabel_TH;
    }
}
