using CYLAVIO.Models.Raster;

namespace Singletons
{
    internal static class StaticHolder0082
    {
        internal static void SetRed(ElevationColor color, byte value) => color.R = value;
    }
}
