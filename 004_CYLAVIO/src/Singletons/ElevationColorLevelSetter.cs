using CYLAVIO.Models.Raster;

namespace Singletons
{
    internal static class ElevationColorLevelSetter
    {
        internal static void SetElevation(ElevationColor color, double elevation) => color.Elevation = elevation;
    }
}
