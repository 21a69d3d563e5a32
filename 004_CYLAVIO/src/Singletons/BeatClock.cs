using CYLAVIO.Models.Geodetic;

namespace Singletons
{
    internal static class BeatClock
    {
        internal static projXY Create() => new projXY();
    }
}
