using CYLAVIO.Models.Raster;

namespace Singletons
{
    internal static class ElevationColorFactory
    {
        internal static ElevationColor Create() => new ElevationColor();
    }
}
