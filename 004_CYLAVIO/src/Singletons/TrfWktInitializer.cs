using CYLAVIO.Models.Geodetic;

namespace Singletons
{
    internal static class TrfWktInitializer
    {
        internal static void Initialize(ref TRF trf, string wkt) => TRF.InitWithCrsWkt(ref trf, wkt);
    }
}
