using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class ProfileChainageInitializer
    {
        internal static void Apply(Profile profile, double startChainage) => profile.setProperties(startChainage);
    }
}
