using CYLAVIO.Models.Geodetic;

namespace Singletons
{
    internal static class DatumTargetXReader
    {
        internal static double GetTargetX(DatumPoint point) => point.TargetX;
    }
}
