using CYLAVIO.Models.Geodetic;

namespace Singletons
{
    internal static class InstanceHolder00610
    {
        internal static void Initialize(ref TRF trf, TRF.Location location) => trf = new TRF(location);
    }
}
