using CYLAVIO.Models.Raster;

namespace Singletons
{
    internal static class SingletonHolder1326
    {
        internal static void SetElevation(ElevationColor color, double elevation) => color.Elevation = elevation;
    }
}
