using CYLAVIO.Models.Raster;

namespace Singletons
{
    internal static class Fennel
    {
        internal static void SetMinimum(ElevationLegendItem item, double value) => item.minVal = value;
    }
}
