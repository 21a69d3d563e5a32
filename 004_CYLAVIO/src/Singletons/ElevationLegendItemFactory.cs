using CYLAVIO.Models.Raster;

namespace Singletons
{
    internal static class ElevationLegendItemFactory
    {
        internal static ElevationLegendItem CreateLegendItem(int id) => new ElevationLegendItem(id);
    }
}
