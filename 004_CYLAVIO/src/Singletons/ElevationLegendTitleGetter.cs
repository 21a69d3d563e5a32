using CYLAVIO.Models.Raster;

namespace Singletons
{
    internal static class ElevationLegendTitleGetter
    {
        internal static string GetTitle(ElevationLegend legend) => legend.heading;
    }
}
