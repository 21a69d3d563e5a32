using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class ProfileMaxElevationReader
    {
        internal static double Get(Profile profile) => profile.maxZ;
        internal static double GetMaxElevation(Profile profile) => profile.maxZ;
        internal static double GetValue(Profile profile) => profile.maxZ;
    }
}
