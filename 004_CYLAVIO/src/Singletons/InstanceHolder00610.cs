using CYLAVIO.Models.Geodetic;

namespace Singletons
{
    internal static class InstanceHolder00610
    {
        internal static void Initialize(ref TRF trf, string wkt) => TRF.InitWithCrsWkt(ref trf, wkt);
    }
}
