using CYLAVIO.Models.Raster;

namespace Singletons
{
    internal static class SentinelHolder065
    {
        internal static int GetName(ElevationLegendItem item) => item.ID;
    }
}
