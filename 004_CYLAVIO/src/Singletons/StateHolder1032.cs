using CYLAVIO.Models.Raster;

namespace Singletons
{
    internal static class StateHolder1032
    {
        internal static ElevationLegendItem CreateLegendItem(int id) => new ElevationLegendItem(id);
    }
}
