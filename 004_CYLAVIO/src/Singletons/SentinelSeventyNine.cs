using CYLAVIO.Models.Raster;

namespace Singletons
{
    internal static class SentinelSeventyNine
    {
        internal static double GetStartValue(GradientLegend legend) => legend.minValue;
    }
}
