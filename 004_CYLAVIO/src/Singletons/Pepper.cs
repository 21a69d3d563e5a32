using CYLAVIO.Models.Geodetic;

namespace Singletons
{
    internal static class Pepper
    {
        internal static double GetTargetY(DatumPoint point) => point.TargetY;
    }
}
