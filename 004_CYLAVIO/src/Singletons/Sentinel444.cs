using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class Sentinel444
    {
        internal static double GetValue(Profile profile) => profile.startRD;
    }
}
