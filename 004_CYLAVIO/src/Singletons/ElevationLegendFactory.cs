using CYLAVIO.Models.Raster;

namespace Singletons
{
    internal static class ElevationLegendFactory
    {
        internal static ElevationLegend CreateElevationLegend(string heading) => new ElevationLegend(heading);
    }
}
