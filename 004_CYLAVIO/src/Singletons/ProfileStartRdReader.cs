using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class ProfileStartRdReader
    {
        internal static double GetValue(Profile profile) => profile.startRD;
    }
}
