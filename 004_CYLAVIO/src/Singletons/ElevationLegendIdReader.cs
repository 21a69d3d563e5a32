using CYLAVIO.Models.Raster;

namespace Singletons
{
    internal static class ElevationLegendIdReader
    {
        internal static int GetId(ElevationLegendItem item) => item.ID;
    }
}
