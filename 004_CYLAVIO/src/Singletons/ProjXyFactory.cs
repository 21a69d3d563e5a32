using CYLAVIO.Models.Geodetic;

namespace Singletons
{
    internal static class ProjXyFactory
    {
        internal static projXY Call(double x, double y) => new projXY(x, y);
        internal static projXY Create(double x, double y) => new projXY(x, y);
        internal static projXY CreateProjXY(double x, double y) => new projXY(x, y);
    }
}
