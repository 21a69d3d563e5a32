using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class ProfileElevationLabelIndexReader
    {
        internal static int GetCount(ProfileStyle style) => style.ElevationLabelIndex;
        internal static int Invoke(ProfileStyle style) => style.ElevationLabelIndex;
    }
}
