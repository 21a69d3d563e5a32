using CYLAVIO.Models.Geodetic;
namespace Singletons
{
    internal static class DatumPointSourceYReader
    {
        internal static double GetSourceY(DatumPoint point) => point.SourceY;
    }
}
