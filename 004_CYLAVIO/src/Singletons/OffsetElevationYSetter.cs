using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class OffsetElevationYSetter
    {
        internal static void SetY(offElv point, double y) => point.y = y;
    }
}
