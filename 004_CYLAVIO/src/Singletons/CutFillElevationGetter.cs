using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class CutFillElevationGetter
    {
        internal static double GetFirst(CutFillRecord record) => record.elevation;
    }
}
