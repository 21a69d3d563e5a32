using CYLAVIO.Models.Raster;

namespace Singletons
{
    internal static class SingletonHolder0649
    {
        internal static string GetTitle(ElevationLegend legend) => legend.heading;
    }
}
