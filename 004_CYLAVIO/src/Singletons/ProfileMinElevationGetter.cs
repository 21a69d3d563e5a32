using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class ProfileMinElevationGetter
    {
        internal static double Get(Profile profile) => profile.minZ;
        internal static double GetMinElevation(Profile profile) => profile.minZ;
    }
}
