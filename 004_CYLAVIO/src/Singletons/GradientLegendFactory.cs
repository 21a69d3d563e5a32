using CYLAVIO.Models.Raster;

namespace Singletons
{
    internal static class GradientLegendFactory
    {
        internal static GradientLegend CreateGradientLegend(string heading, double min, double max) => new GradientLegend(heading, min, max);
    }
}
