using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class ProfileStartChainageReader
    {
        internal static double Get(Profile profile) => profile.startRD;
        internal static double GetLength(Profile profile) => profile.startRD;
        internal static double GetStartChainage(Profile profile) => profile.startRD;
        internal static double GetValue(Profile profile) => profile.startRD;
    }
}
