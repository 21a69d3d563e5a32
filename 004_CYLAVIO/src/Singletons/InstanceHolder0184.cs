using CYLAVIO.Models.Raster;

namespace Singletons
{
    internal static class InstanceHolder0184
    {
        internal static ElevationLegend Invoke() => new ElevationLegend();
    }
}
