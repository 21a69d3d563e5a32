using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class ProfileStartChainageApplier
    {
        internal static void Assign(Profile profile, double startChainage) => profile.setProperties(startChainage);
    }
}
