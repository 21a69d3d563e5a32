using CYLAVIO.Models.Geodetic;

namespace Singletons
{
    internal static class InstanceHolder0418
    {
        internal static double GetSourceX(DatumPoint point) => point.SourceX;
    }
}
