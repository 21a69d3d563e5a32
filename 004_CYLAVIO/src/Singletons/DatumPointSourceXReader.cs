using CYLAVIO.Models.Geodetic;

namespace Singletons
{
    internal static class DatumPointSourceXReader
    {
        internal static double GetSourceX(DatumPoint point) => point.SourceX;
    }
}
