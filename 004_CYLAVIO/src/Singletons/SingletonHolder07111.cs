using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class SingletonHolder07111
    {
        internal static profilePoint CreatePoint(double radialDistance, double height) => new profilePoint(radialDistance, height);
    }
}
