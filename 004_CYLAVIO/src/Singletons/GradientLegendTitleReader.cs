using CYLAVIO.Models.Raster;

namespace Singletons
{
    internal static class GradientLegendTitleReader
    {
        internal static string GetTitle(GradientLegend legend) => legend.heading;
    }
}
