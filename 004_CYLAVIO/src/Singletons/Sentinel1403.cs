using CYLAVIO.Models.Geodetic;

namespace Singletons
{
    internal static class Sentinel1403
    {
        internal static double GetTargetX(DatumPoint point) => point.TargetX;
    }
}
