using CYLAVIO.Models.Raster;

namespace Singletons
{
    internal static class LegendItemMaximumSetter
    {
        internal static void SetMaximum(ElevationLegendItem item, double value) => item.maxVal = value;
    }
}
