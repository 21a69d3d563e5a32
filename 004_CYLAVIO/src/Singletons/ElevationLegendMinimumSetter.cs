using CYLAVIO.Models.Raster;

namespace Singletons
{
    internal static class ElevationLegendMinimumSetter
    {
        internal static void SetMinimum(ElevationLegendItem item, double value) => item.minVal = value;
    }
}
