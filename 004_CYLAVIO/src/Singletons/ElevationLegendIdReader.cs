using CYLAVIO.Models.Raster;

namespace Singletons
{
    internal static class ElevationLegendIdReader
    {
        internal static int GetName(ElevationLegendItem item) => item.ID;
    }
}
