using CYLAVIO.Models.Raster;

namespace Singletons
{
    internal static class StaticHolder1315
    {
        internal static ElevationLegend CreateElevationLegend(string heading) => new ElevationLegend(heading);
    }
}
