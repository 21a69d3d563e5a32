using CYLAVIO.Models.Raster;

namespace Singletons
{
    internal static class SingletonHolder12920
    {
        internal static void SetMaximum(ElevationLegendItem item, double value) => item.maxVal = value;
    }
}
