using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class ProfilePointFactory
    {
        internal static profilePoint CreatePoint(double radialDistance, double height) => new profilePoint(radialDistance, height);
    }
}
