using CYLAVIO.Models.Raster;

namespace Singletons
{
    internal static class SingletonHolder02914
    {
        internal static void SetColour(ElevationLegendItem item, int colour) => item.colorValue = colour;
    }
}
