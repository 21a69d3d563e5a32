using CYLAVIO.Models.Raster;

namespace Singletons
{
    internal static class InstanceHolder08211
    {
        internal static double GetEndValue(GradientLegend legend) => legend.maxValue;
    }
}
