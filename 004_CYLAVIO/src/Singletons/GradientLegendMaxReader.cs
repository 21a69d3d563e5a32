using CYLAVIO.Models.Raster;

namespace Singletons
{
    internal static class GradientLegendMaxReader
    {
        internal static double GetEndValue(GradientLegend legend) => legend.maxValue;
    }
}
