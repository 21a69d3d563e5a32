using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class OffsetElevationNorthingGetter
    {
        internal static double GetNorthing(offElv point) => point.y;
    }
}
