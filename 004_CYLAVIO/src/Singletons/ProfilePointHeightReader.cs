using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class ProfilePointHeightReader
    {
        internal static double GetHeight(profilePoint point) => point.Height;
        internal static double GetValue(profilePoint point) => point.Height;
        internal static double Read(profilePoint point) => point.Height;
        internal static double ReadValue(profilePoint point) => point.Height;
    }
}
