using CYLAVIO.Models.Geodetic;

namespace Singletons
{
    internal static class SingletonHolder0815
    {
        internal static projXY CreatePoint(double x, double y, double z) => new projXY(x, y, z);
    }
}
