using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class ProfilePointXReader
    {
        internal static double ReadValue(profilePoint point) => point.X;
    }
}
