using CYLAVIO.Models.Geodetic;

namespace Singletons
{
    internal static class ProjectedPointFactory
    {
        internal static projXY CreatePoint(double x, double y, double z) => new projXY(x, y, z);
    }
}
