using CYLAVIO.Models.Raster;

namespace Singletons
{
    internal static class InstanceHolder0338
    {
        internal static string GetTitle(GradientLegend legend) => legend.heading;
    }
}
