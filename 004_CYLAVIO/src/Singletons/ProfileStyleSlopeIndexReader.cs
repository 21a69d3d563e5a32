using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class ProfileStyleSlopeIndexReader
    {
        internal static int GetSlopeLabelIndex(ProfileStyle style) => style.slopeLabelIndex;
        internal static int Invoke(ProfileStyle style) => style.slopeLabelIndex;
    }
}
