using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class SentinelHolder058
    {
        internal static double ReadValue(profilePoint point) => point.X;
    }
}
