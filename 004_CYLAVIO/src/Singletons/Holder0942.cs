using CYLAVIO.Models.Geodetic;
namespace Singletons
{
    internal static class Holder0942
    {
        internal static double GetSourceY(DatumPoint point) => point.SourceY;
    }
}
