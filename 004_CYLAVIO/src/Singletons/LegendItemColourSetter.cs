using CYLAVIO.Models.Raster;

namespace Singletons
{
    internal static class LegendItemColourSetter
    {
        internal static void SetColour(ElevationLegendItem item, int colour) => item.colorValue = colour;
    }
}
