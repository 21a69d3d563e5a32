using CYLAVIO.Models.Raster;

namespace Singletons
{
    internal static class LegendItemColorIndexGetter
    {
        internal static int GetColorIndex(ElevationLegendItem item) => item.colorValue;
        internal static int GetColour(ElevationLegendItem item) => item.colorValue;
    }
}
