using CYLAVIO.Models.Geodetic;

namespace Singletons
{
    internal static class DefaultProjXYCreator
    {
        internal static projXY Create() => new projXY();
    }
}
