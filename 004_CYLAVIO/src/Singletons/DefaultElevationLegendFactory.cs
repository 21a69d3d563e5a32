using CYLAVIO.Models.Raster;

namespace Singletons
{
    internal static class DefaultElevationLegendFactory
    {
        internal static ElevationLegend Invoke() => new ElevationLegend();
    }
}
