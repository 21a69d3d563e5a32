using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class ProfileElevationLabelIndexReader
    {
        internal static int GetElevationLabelIndex(ProfileStyle style) => style.ElevationLabelIndex;
        internal static int Invoke(ProfileStyle style) => style.ElevationLabelIndex;
    }
}
