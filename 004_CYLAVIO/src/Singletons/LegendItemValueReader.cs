using CYLAVIO.Models.Raster;

namespace Singletons
{
    internal static class LegendItemValueReader
    {
        internal static double GetMaximum(ElevationLegendItem item) => item.maxVal;
        internal static double GetValue(ElevationLegendItem item) => item.maxVal;
    }
}
