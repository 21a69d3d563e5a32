using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class Sentinel141
    {
        internal static void Assign(Profile profile, double startChainage) => profile.setProperties(startChainage);
    }
}
