using CYLAVIO.Models.Raster;

namespace Singletons
{
    internal static class GradientLegendMinValueReader
    {
        internal static double GetStartValue(GradientLegend legend) => legend.minValue;
    }
}
