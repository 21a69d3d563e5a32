using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class ProfilePointDistanceReader
    {
        internal static double GetValue(profilePoint point) => point.RadialDistance;
        internal static double GetX(profilePoint point) => point.RadialDistance;
        internal static double Read(profilePoint point) => point.RadialDistance;
        internal static double ReadValue(profilePoint point) => point.RadialDistance;
    }
}
