using CYLAVIO.Models.Geodetic;

namespace Singletons
{
    internal static class DatumPointTargetYReader
    {
        internal static double GetTargetY(DatumPoint point) => point.TargetY;
    }
}
